/*
 * Keeps three lists of CrVertexConnection between a back layer and a front layer: interpolated,
 * linked and continued. The constructor fills them either from same-named vertices or from a
 * stored "Connections" feature. Connect, Disconnect, Continue and Break then change the lists.
 * Write stores them as a "Connections" feature with one "Property" per connection, using the
 * labels and "back,front" values that the constructor reads back.
 */
using System.Collections;
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// The connections of a cross-section layer to the same layer of the previous cross section:
	/// interpolated (same-named vertices), linked (set by the user) and continued (the string line
	/// goes on at the back vertex's offset and height).
	/// </summary>
	public class CrConnections
	{
		#region Variables
		private ArrayList m_InterpolateCollection = new ArrayList();
		private ArrayList m_LinkCollection = new ArrayList();
		private ArrayList m_ContinueCollection = new ArrayList();
		#endregion

		#region Properties
		public IEnumerable InterpolateCollection
		{
			get { return m_InterpolateCollection; }
		}

		public IEnumerable LinkCollection
		{
			get { return m_LinkCollection; }
		}

		public IEnumerable ContinueCollection
		{
			get { return m_ContinueCollection; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Reads the stored "Connections" feature, or, without one, connects every pair of
		/// same-named vertices.
		/// </summary>
		internal CrConnections(CrLayer back, CrLayer front, XmlFeature stored)
		{
			// Without a stored feature, each front vertex is paired with the first back vertex of
			// the same name. A front vertex with no match gets no connection.
			if (stored == null)
			{
				foreach (CrVertex vertex in front.CrVertexCollection)
				{
					CrVertex vertexBack = back.GetVertex(vertex.Name);
					if (vertexBack != null)
						m_InterpolateCollection.Add(new CrVertexConnection(vertexBack, vertex));
				}
				return;
			}
			foreach (XmlProperty property in stored.XmlPropertyCollection)
			{
				// A value is "backName,frontName", or only "backName" for Continue. For example,
				// "A,B" looks up "A" in the back layer and "B" in the front layer.
				string[] names = XmlUtils.Split(property.Value, ',');
				if (names.Length == 0)
					continue;
				CrVertex vertexBack = back.GetVertex(names[0]);
				CrVertex vertexFront = names.Length > 1 ? front.GetVertex(names[1]) : null;
				// A property is skipped when its back vertex is missing. For Interpolate and Link
				// it is also skipped when the front vertex is missing. Labels other than the three
				// are ignored.
				if (vertexBack == null)
					continue;
				switch (property.Label)
				{
					case "Interpolate":
						if (vertexFront != null)
							m_InterpolateCollection.Add(new CrVertexConnection(vertexBack, vertexFront));
						break;
					case "Link":
						if (vertexFront != null)
							m_LinkCollection.Add(new CrVertexConnection(vertexBack, vertexFront));
						break;
					case "Continue":
						// A continue connection has no front vertex, so any second name in the
						// value is ignored.
						m_ContinueCollection.Add(new CrVertexConnection(vertexBack, null));
						break;
				}
			}
		}
		#endregion

		#region Methods
		public void Connect(CrVertex vertex, CrVertex vertexBack)
		{
			// A Link is added only when the pair is in neither list, so a pair that is already
			// interpolated is not duplicated as a link.
			if (SearchConnection(vertex, vertexBack, m_InterpolateCollection) < 0 && SearchConnection(vertex, vertexBack, m_LinkCollection) < 0)
				m_LinkCollection.Add(new CrVertexConnection(vertexBack, vertex));
		}

		public void Disconnect(CrVertex vertex, CrVertex vertexBack)
		{
			// Removes the first match from each of the two lists; the continue list is left as it
			// is.
			int index = SearchConnection(vertex, vertexBack, m_InterpolateCollection);
			if (index >= 0)
				m_InterpolateCollection.RemoveAt(index);
			index = SearchConnection(vertex, vertexBack, m_LinkCollection);
			if (index >= 0)
				m_LinkCollection.RemoveAt(index);
		}

		public void Continue(CrVertex vertexBack)
		{
			// Continue connections have a null front, so the search passes null as the front
			// vertex.
			if (SearchConnection(null, vertexBack, m_ContinueCollection) < 0)
				m_ContinueCollection.Add(new CrVertexConnection(vertexBack, null));
		}

		public void Break(CrVertex vertexBack)
		{
			int index = SearchConnection(null, vertexBack, m_ContinueCollection);
			if (index >= 0)
				m_ContinueCollection.RemoveAt(index);
		}

		/// <summary>
		/// Index of the connection from vertexBack to vertex in the list, or -1.
		/// </summary>
		public static int SearchConnection(CrVertex vertex, CrVertex vertexBack, IEnumerable connections)
		{
			if (connections == null)
				return -1;
			int index = 0;
			foreach (CrVertexConnection connection in connections)
			{
				// The vertex argument is the front and vertexBack the back, the reverse of the
				// CrVertexConnection constructor's order.
				if (connection.CrVertexBack == vertexBack && connection.CrVertexFront == vertex)
					return index;
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Writes the connections as the "Connections" feature.
		/// </summary>
		internal void Write(XmlTextWriter writer)
		{
			writer.WriteStartElement("Feature");
			writer.WriteAttributeString("code", "Connections");
			WriteConnections(writer, "Interpolate", m_InterpolateCollection);
			WriteConnections(writer, "Link", m_LinkCollection);
			WriteConnections(writer, "Continue", m_ContinueCollection);
			writer.WriteEndElement();
		}

		private static void WriteConnections(XmlTextWriter writer, string label, ArrayList connections)
		{
			foreach (CrVertexConnection connection in connections)
			{
				writer.WriteStartElement("Property");
				writer.WriteAttributeString("label", label);
				// A continue connection writes only the back name, which the constructor reads
				// back as a Continue.
				string value = connection.CrVertexBack.Name;
				if (connection.CrVertexFront != null)
					value += "," + connection.CrVertexFront.Name;
				writer.WriteAttributeString("value", value);
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
