using System.Drawing;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Line: Start and End points, and its start station.
	/// </summary>
	public class XmlLine : XmlGeometry
	{
		#region Variables
		private Line m_Geometry;
		private double m_StaStart = double.NaN;
		#endregion

		#region Properties
		public Line Geometry
		{
			get { return m_Geometry; }
			set { m_Geometry = value; }
		}

		/// <summary>
		/// Station at the start; NaN when the file does not give it.
		/// </summary>
		public double StaStart
		{
			get { return m_StaStart; }
			set { m_StaStart = value; }
		}
		#endregion

		#region Constructors
		public XmlLine() : base("Line")
		{
			m_Geometry = new Line(new Point3D(0, 0), new Point3D(0, 0));
		}

		public XmlLine(XmlTextReader reader) : base("Line")
		{
			Read(reader);
			m_StaStart = GetAttributeDouble("staStart", double.NaN);
			m_Geometry = new Line(XmlUtils.ParsePoint(GetChildText("Start")), XmlUtils.ParsePoint(GetChildText("End")));
		}
		#endregion

		#region Methods
		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			g.DrawLine(properties.CurrentPen, properties.ToScreen(m_Geometry.PointStart), properties.ToScreen(m_Geometry.PointEnd));
		}

		internal override RectangleD GetBoundRect()
		{
			return XmlUtils.BoundRect(m_Geometry.PointStart) + XmlUtils.BoundRect(m_Geometry.PointEnd);
		}
		#endregion
	}
}
