using System.Collections;
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A cross section (CrossSect) at a station, with its layers.
	/// </summary>
	public class CrChainage : XmlElement
	{
		#region Variables
		private double m_Chainage;
		private ArrayList m_CrLayerCollection = new ArrayList();
		private XmlCrossSects m_CrossSects;
		#endregion

		#region Properties
		public double Chainage
		{
			get { return m_Chainage; }
		}

		internal ArrayList CrLayerCollection
		{
			get { return m_CrLayerCollection; }
		}
		#endregion

		internal CrChainage(XmlTextReader reader, XmlCrossSects crossSects)
		{
			m_CrossSects = crossSects;
			Read(reader);
			m_Chainage = GetAttributeDouble("sta", 0);
		}

		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			if (reader.LocalName != "DesignCrossSectSurf")
				return null;
			CrLayer layer = new CrLayer(reader);
			m_CrLayerCollection.Add(layer);
			return layer;
		}

		/// <summary>
		/// The layer of this name, or null when the cross section has none.
		/// </summary>
		public CrLayer GetLayer(string layerName)
		{
			foreach (CrLayer layer in m_CrLayerCollection)
			{
				if (layer.Name == layerName)
					return layer;
			}
			return null;
		}

		/// <summary>
		/// Writes only the layers that are to be exported.
		/// </summary>
		protected override void WriteChildren(XmlTextWriter writer, WriteMethod method)
		{
			foreach (object child in m_Children)
			{
				CrLayer layer = child as CrLayer;
				if (layer == null || m_CrossSects.LayersToExportCollection.Contains(layer.Name))
					WriteChild(writer, child, method);
			}
		}
	}
}
