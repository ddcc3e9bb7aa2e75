using System;
using System.Collections;
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Feature: its code, its text, its properties and nested features.
	/// </summary>
	public class XmlFeature : XmlElement, ICloneable
	{
		#region Variables
		private string m_Code;
		private ArrayList m_XmlFeatureCollection = new ArrayList();
		private ArrayList m_XmlPropertyCollection = new ArrayList();
		#endregion

		#region Properties
		public string Code
		{
			get { return m_Code; }
			set { m_Code = value; }
		}

		/// <summary>
		/// The element's text, e.g. the layer name of a "Layer" feature.
		/// </summary>
		public string Text
		{
			get { return m_Text == null ? string.Empty : m_Text.Trim(); }
		}

		public IEnumerable XmlFeatureCollection
		{
			get { return m_XmlFeatureCollection; }
		}

		public IEnumerable XmlPropertyCollection
		{
			get { return m_XmlPropertyCollection; }
		}
		#endregion

		#region Constructors
		internal XmlFeature(string code) : base("Feature")
		{
			m_Code = code;
		}

		public XmlFeature(XmlTextReader reader)
		{
			Read(reader);
			m_Code = GetAttribute("code");
		}
		#endregion

		#region Methods
		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			switch (reader.LocalName)
			{
				case "Property":
					XmlProperty property = new XmlProperty(reader);
					m_XmlPropertyCollection.Add(property);
					return property;
				case "Feature":
					XmlFeature feature = new XmlFeature(reader);
					m_XmlFeatureCollection.Add(feature);
					return feature;
			}
			return null;
		}

		/// <summary>
		/// Replaces the property of the same label, or appends it.
		/// </summary>
		public void AddProperty(XmlProperty property)
		{
			XmlProperty old = XmlUtils.SearchProperty(m_XmlPropertyCollection, property.Label);
			if (old != null)
			{
				old.Value = property.Value;
				return;
			}
			m_XmlPropertyCollection.Add(property);
			// After the last property, so that nested features stay behind the properties.
			int index = m_Children.Count;
			if (m_XmlPropertyCollection.Count > 1)
				index = m_Children.IndexOf(m_XmlPropertyCollection[m_XmlPropertyCollection.Count - 2]) + 1;
			m_Children.Insert(index, property);
		}

		internal void AddFeature(XmlFeature feature)
		{
			m_XmlFeatureCollection.Add(feature);
			m_Children.Add(feature);
		}

		/// <summary>
		/// Deep copy that keeps the source line and position.
		/// </summary>
		public object Clone()
		{
			return DeepCopy();
		}

		protected override void OnCopied()
		{
			m_XmlFeatureCollection = new ArrayList();
			m_XmlPropertyCollection = new ArrayList();
			foreach (object child in m_Children)
			{
				if (child is XmlFeature)
					m_XmlFeatureCollection.Add(child);
				else if (child is XmlProperty)
					m_XmlPropertyCollection.Add(child);
			}
		}

		public override void Write(XmlTextWriter writer, WriteMethod method)
		{
			if (GetAttribute("code") != null || !string.IsNullOrEmpty(m_Code))
				SetAttribute("code", m_Code == null ? string.Empty : m_Code);
			base.Write(writer, method);
		}
		#endregion
	}
}
