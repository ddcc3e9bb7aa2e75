using System.Collections;
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Alignments element: its alignments and features.
	/// </summary>
	public class XmlAlignments : XmlElement
	{
		#region Variables
		private ArrayList m_AlignmentCollection = new ArrayList();
		private ArrayList m_FeatureCollection;
		#endregion

		#region Properties
		public IList AlignmentCollection
		{
			get { return m_AlignmentCollection; }
		}

		/// <summary>
		/// The Feature children; null when there is none.
		/// </summary>
		public IEnumerable FeatureCollection
		{
			get { return m_FeatureCollection; }
		}
		#endregion

		public XmlAlignments(XmlTextReader reader)
		{
			Read(reader);
		}

		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			switch (reader.LocalName)
			{
				case "Alignment":
					XmlAlignment alignment = new XmlAlignment(reader);
					alignment.SetParent(this);
					m_AlignmentCollection.Add(alignment);
					return alignment;
				case "Feature":
					XmlFeature feature = new XmlFeature(reader);
					if (m_FeatureCollection == null)
						m_FeatureCollection = new ArrayList();
					m_FeatureCollection.Add(feature);
					return feature;
			}
			return null;
		}

		/// <summary>
		/// The alignment of this name, or null.
		/// </summary>
		public XmlAlignment GetAlignment(string name)
		{
			foreach (XmlAlignment alignment in m_AlignmentCollection)
			{
				if (alignment.Name == name)
					return alignment;
			}
			return null;
		}
	}
}
