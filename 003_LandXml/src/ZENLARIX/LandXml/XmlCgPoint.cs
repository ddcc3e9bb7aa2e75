/*
 * Reads a CgPoint element into its code, description and a point parsed from the element text,
 * then draws it as a symbol with optional labels and reports its extent. The reader constructor
 * must call Read before the other steps, since the name, both attributes and m_Text are only
 * filled by reading.
 */
using System.Drawing;
using System.Globalization;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML CgPoint: name, code, description and the point of its text "N E [Z]".
	/// </summary>
	public class XmlCgPoint : XmlGeometry
	{
		#region Variables
		private string m_Code;
		private string m_Desc;
		private Point3D m_Geometry;
		#endregion

		#region Properties
		public string Code
		{
			get { return m_Code; }
			set { m_Code = value; }
		}

		public string Desc
		{
			get { return m_Desc; }
			set { m_Desc = value; }
		}

		public Point3D Geometry
		{
			get { return m_Geometry; }
		}
		#endregion

		#region Constructors
		public XmlCgPoint() : base("CgPoint")
		{
			// A point built here has no source text, so it starts at the origin.
			m_Geometry = new Point3D(0, 0);
		}

		public XmlCgPoint(XmlTextReader reader) : base("CgPoint")
		{
			Read(reader);
			ReadName();
			m_Code = GetAttribute("code");
			m_Desc = GetAttribute("desc");
			// Parsing comes last because m_Text holds the element text only once Read has gone
			// through the children.
			m_Geometry = XmlUtils.ParsePoint(m_Text);
		}
		#endregion

		#region Methods
		/// <summary>
		/// The symbol, then name, code, height and description one below the other, as the
		/// properties ask.
		/// </summary>
		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			DrawPropertyPoint point = properties.XmlCgPoint;
			PointF p = properties.ToScreen(m_Geometry);
			MakeIcons.DrawIcon(g, point.Symbol, (int)p.X, (int)p.Y, properties.CurrentPen);
			// The row advances only for labels that are shown, so they stack without gaps: with
			// ShowName and ShowHeight set, the name is on row 0 and the height on row 1.
			int line = 0;
			if ((point.Visibility & DrawPropertyPoint.VisibilityFlags.ShowName) != 0)
				properties.DrawText(g, Name, p, line++);
			if ((point.Visibility & DrawPropertyPoint.VisibilityFlags.ShowCode) != 0)
				properties.DrawText(g, m_Code, p, line++);
			if ((point.Visibility & DrawPropertyPoint.VisibilityFlags.ShowHeight) != 0)
				properties.DrawText(g, m_Geometry.Z.ToString("0.000", CultureInfo.InvariantCulture), p, line++);
			if ((point.Visibility & DrawPropertyPoint.VisibilityFlags.ShowDescription) != 0)
				properties.DrawText(g, m_Desc, p, line++);
		}

		internal override RectangleD GetBoundRect()
		{
			return XmlUtils.BoundRect(m_Geometry);
		}
		#endregion
	}
}
