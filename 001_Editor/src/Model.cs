/*
 * Singleton holding editor state shared between controls: the loaded alignment, the layers
 * toolbox, the layer list, the file path, a start chainage and the active toolbar button, which
 * DrawCtrl's mouse handlers read to choose zoom or pan.
 */
using System;
using System.Collections;
using ZENLARIX.LandXml;

namespace Editor
{
	public class Model
	{
		private static Model		_instance;
		private XmlAlignment		m_XmlAlignment;
		private LayersToolBox		m_LayersCtrl;
		private ArrayList			m_LayerCollection;
		private ToolBarButton		m_ButtonPressed;
		private string				m_LandXmlFile;
		/// <summary>
		/// NaN until a start chainage is assigned.
		/// </summary>
		private double				m_ChainageStart	= System.Double.NaN;

		protected Model()
		{
			m_ButtonPressed = ToolBarButton.None;
		}

		public XmlAlignment XmlAlignment
		{
			get	{ return m_XmlAlignment; }
			set	{ m_XmlAlignment = value; }
		}

		public LayersToolBox LayersCtrl
		{
			get	{ return m_LayersCtrl; }
			set	{ m_LayersCtrl = value; }
		}

		public ArrayList LayerCollection
		{
			get	{ return m_LayerCollection; }
			set	{ m_LayerCollection = value; }
		}

		public ToolBarButton ButtonPressed
		{
			get	{ return m_ButtonPressed; }
			set	{ m_ButtonPressed = value; }
		}

		public string LandXmlFile
		{
			get	{ return m_LandXmlFile; }
			set	{ m_LandXmlFile = value; }
		}

		public double ChainageStart
		{
			get	{ return m_ChainageStart; }
			set	{ m_ChainageStart = value; }
		}

		public static Model Instance
		{
			get
			{
				if (_instance!=null) return _instance;
				_instance = new Model();
				return _instance;
			}
		}

		/// <summary>
		/// Drops only the static reference; the next Instance read builds a fresh Model with
		/// defaults, while references already held elsewhere keep the old one.
		/// </summary>
		public void Clear()
		{
			if (_instance != null)
			{
				_instance = null;
			}
		}

		public enum ToolBarButton
		{
			None,
			ZoomIn,
			ZoomOut,
			Layers
		}
		
	}

}
