/*
 * Reads a Curve into a CircularArc from Start to End, with the bulge worked out from Center and
 * the rot direction, then draws it and measures its extent by sampling points along the arc.
 */
using System;
using System.Drawing;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Curve: a circular arc given by Start, Center, End and its direction (rot).
	/// </summary>
	public class XmlCurve : XmlGeometry
	{
		#region Variables
		private CircularArc m_Geometry;
		/// <summary>
		/// XmlCoordGeom.Stations keeps its running station for a NaN value and restarts from the
		/// given value for any other.
		/// </summary>
		private double m_StaStart = double.NaN;
		#endregion

		#region Properties
		public CircularArc Geometry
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
		public XmlCurve() : base("Curve")
		{
		}

		public XmlCurve(XmlTextReader reader) : base("Curve")
		{
			Read(reader);
			m_StaStart = GetAttributeDouble("staStart", double.NaN);
			Point3D start = XmlUtils.ParsePoint(GetChildText("Start"));
			Point3D center = XmlUtils.ParsePoint(GetChildText("Center"));
			Point3D end = XmlUtils.ParsePoint(GetChildText("End"));
			// Only a rot of exactly "cw" makes the arc clockwise; any other value, or a missing
			// one, gives counterclockwise.
			m_Geometry = new CircularArc(start, end, CircularArc.Bulge(start, center, end, GetAttribute("rot") == "cw"));
		}
		#endregion

		#region Methods
		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			double length = m_Geometry.Length;
			// One segment per 2 units of length, kept between 8 and 64: a length of 50 gives 25
			// segments (26 points), 10 gives 8, and 500 gives 64.
			int count = Math.Max(8, Math.Min(64, (int)(length / 2)));
			PointF[] points = new PointF[count + 1];
			for (int i = 0; i <= count; i++)
				points[i] = properties.ToScreen(m_Geometry.PointAt(length * i / count, 0));
			g.DrawLines(properties.CurrentPen, points);
		}

		internal override RectangleD GetBoundRect()
		{
			RectangleD rect = RectangleD.Empty;
			double length = m_Geometry.Length;
			// The extent is the union of 17 sampled points, both ends included.
			for (int i = 0; i <= 16; i++)
				rect += XmlUtils.BoundRect(m_Geometry.PointAt(length * i / 16, 0));
			return rect;
		}
		#endregion
	}
}
