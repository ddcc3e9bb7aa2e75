using System.Collections;
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A layer of a cross section (DesignCrossSectSurf): its name, vertices and its connections to
	/// the previous cross section.
	/// </summary>
	public class CrLayer : XmlElement
	{
		#region Variables
		private string m_Name;
		private ArrayList m_CrVertexCollection = new ArrayList();
		private CrConnections m_CrConnections;
		private XmlFeature m_StoredConnections;
		#endregion

		#region Properties
		public string Name
		{
			get { return m_Name; }
		}

		public ArrayList CrVertexCollection
		{
			get { return m_CrVertexCollection; }
		}

		/// <summary>
		/// Null for a layer that has no layer of the same name in the previous cross section.
		/// </summary>
		public CrConnections CrConnections
		{
			get { return m_CrConnections; }
		}
		#endregion

		public CrLayer(XmlTextReader reader)
		{
			Read(reader);
			m_Name = GetAttribute("name");
			// The connections are written again from the model, not kept as read.
			m_Children.Remove(m_StoredConnections);
		}

		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			switch (reader.LocalName)
			{
				case "CrossSectPnt":
					CrVertex vertex = new CrVertex(reader);
					m_CrVertexCollection.Add(vertex);
					return vertex;
				case "Feature":
					XmlFeature feature = new XmlFeature(reader);
					if (feature.Code == "Connections")
						m_StoredConnections = feature;
					return feature;
			}
			return null;
		}

		/// <summary>
		/// Builds the connections to the layer of the previous cross section.
		/// </summary>
		internal void Connect(CrLayer back)
		{
			m_CrConnections = back == null ? null : new CrConnections(back, this, m_StoredConnections);
		}

		/// <summary>
		/// First vertex of this name, or null.
		/// </summary>
		internal CrVertex GetVertex(string name)
		{
			foreach (CrVertex vertex in m_CrVertexCollection)
			{
				if (vertex.Name == name)
					return vertex;
			}
			return null;
		}

		protected override void WriteChildren(XmlTextWriter writer, WriteMethod method)
		{
			base.WriteChildren(writer, method);
			if (m_CrConnections != null)
				m_CrConnections.Write(writer);
		}
	}
}
