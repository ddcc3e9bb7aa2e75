using System.Collections;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// The cross sections of an alignment (CrossSects): its chainages in station order, the layer
	/// names, and the string lines that the connections between sections make.
	/// </summary>
	public class XmlCrossSects : XmlElement
	{
		#region Variables
		private XmlAlignment m_Alignment;
		private ArrayList m_ChainageCollection = new ArrayList();
		private ArrayList m_LayerNameCollection = new ArrayList();
		private ArrayList m_LayersToExportCollection = new ArrayList();
		#endregion

		#region Properties
		public ArrayList ChainageCollection
		{
			get { return m_ChainageCollection; }
		}

		/// <summary>
		/// The layer names in order of first appearance.
		/// </summary>
		public ICollection LayerNameCollection
		{
			get { return m_LayerNameCollection; }
		}

		/// <summary>
		/// The layer names that Write puts out.
		/// </summary>
		public IList LayersToExportCollection
		{
			get { return m_LayersToExportCollection; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Reads the cross sections and builds the connections of every layer to the same layer
		/// of the section before.
		/// </summary>
		internal XmlCrossSects(XmlTextReader reader, XmlAlignment alignment)
		{
			m_Alignment = alignment;
			Read(reader);
			CrChainage previous = null;
			foreach (CrChainage chainage in m_ChainageCollection)
			{
				foreach (CrLayer layer in chainage.CrLayerCollection)
				{
					if (!m_LayerNameCollection.Contains(layer.Name))
						m_LayerNameCollection.Add(layer.Name);
					layer.Connect(previous == null ? null : previous.GetLayer(layer.Name));
				}
				previous = chainage;
			}
			m_LayersToExportCollection.AddRange(m_LayerNameCollection);
		}
		#endregion

		#region Methods
		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			if (reader.LocalName != "CrossSect")
				return null;
			CrChainage chainage = new CrChainage(reader, this);
			int index = m_ChainageCollection.Count;
			while (index > 0 && ((CrChainage)m_ChainageCollection[index - 1]).Chainage > chainage.Chainage)
				index--;
			m_ChainageCollection.Insert(index, chainage);
			return chainage;
		}

		/// <summary>
		/// The first chainage after this station, or null.
		/// </summary>
		public CrChainage GetChainageNext(double chainage)
		{
			foreach (CrChainage crChainage in m_ChainageCollection)
			{
				if (crChainage.Chainage > chainage)
					return crChainage;
			}
			return null;
		}

		/// <summary>
		/// Renames the vertex of the layer in every chainage.
		/// </summary>
		public void RenameVertexInLayer(string layerName, string vertexName, string newVertexName)
		{
			foreach (CrChainage chainage in m_ChainageCollection)
			{
				CrLayer layer = chainage.GetLayer(layerName);
				if (layer == null)
					continue;
				foreach (CrVertex vertex in layer.CrVertexCollection)
				{
					if (vertex.Name == vertexName)
						vertex.Name = newVertexName;
				}
			}
		}

		internal void Compute()
		{
			foreach (CrChainage chainage in m_ChainageCollection)
			{
				foreach (CrLayer layer in chainage.CrLayerCollection)
				{
					foreach (CrVertex vertex in layer.CrVertexCollection)
						vertex.PlanPoint = PlanPoint(chainage.Chainage, vertex.Offset, vertex.Height);
				}
			}
		}

		private Point3D PlanPoint(double station, double offset, double height)
		{
			XmlCoordGeom chain = m_Alignment.GetGeometry() as XmlCoordGeom;
			Point3D point = chain == null ? new Point3D(offset, station) : chain.PointAtStation(station, offset);
			point.Z = height;
			return point;
		}

		private Point3D PlanPoint(CrChainage chainage, CrVertex vertex)
		{
			return vertex.PlanPoint != null ? vertex.PlanPoint : PlanPoint(chainage.Chainage, vertex.Offset, vertex.Height);
		}

		/// <summary>
		/// The string lines of a layer: a plan feature named after it with one line per
		/// connection, from the back vertex to the front vertex in plan.
		/// </summary>
		public XmlGeometry GenerateStringLines(string layerName)
		{
			XmlPlanFeature planFeature = new XmlPlanFeature(layerName);
			XmlCoordGeom coordGeom = new XmlCoordGeom();
			planFeature.CoordGeomCollection.Add(coordGeom);
			CrChainage previous = null;
			foreach (CrChainage chainage in m_ChainageCollection)
			{
				CrLayer layer = chainage.GetLayer(layerName);
				if (previous != null && layer != null && layer.CrConnections != null)
				{
					foreach (CrVertexConnection connection in layer.CrConnections.InterpolateCollection)
						AddLine(coordGeom, PlanPoint(previous, connection.CrVertexBack), PlanPoint(chainage, connection.CrVertexFront));
					foreach (CrVertexConnection connection in layer.CrConnections.LinkCollection)
						AddLine(coordGeom, PlanPoint(previous, connection.CrVertexBack), PlanPoint(chainage, connection.CrVertexFront));
					foreach (CrVertexConnection connection in layer.CrConnections.ContinueCollection)
					{
						CrVertex back = connection.CrVertexBack;
						AddLine(coordGeom, PlanPoint(previous, back), PlanPoint(chainage.Chainage, back.Offset, back.Height));
					}
				}
				previous = chainage;
			}
			return planFeature;
		}

		private static void AddLine(XmlCoordGeom coordGeom, Point3D start, Point3D end)
		{
			XmlLine line = new XmlLine();
			line.Geometry = new Line(start, end);
			coordGeom.GeometryCollection.Add(line);
		}
		#endregion
	}
}
