using System;
using System.Drawing;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// What a geometry needs to draw itself: the world to screen transforms, the pen, and the
	/// properties of each kind of element.
	/// </summary>
	public class XmlDrawProperties : IDisposable
	{
		#region Variables
		private static Font m_Font = new Font(FontFamily.GenericSansSerif, 8);

		private TransformX m_TransformX;
		private TransformY m_TransformY;
		private Pen m_Pen;
		private DrawPropertyPoint m_XmlCgPoint;
		private DrawPropertySegment m_XmlPlanFeature;
		private DrawPropertySegment m_XmlParcel;
		private DrawPropertySegment m_XmlAlignment;
		private DrawPropertySegment m_Segments;
		#endregion

		#region Properties
		public TransformX TransformX
		{
			get { return m_TransformX; }
			set { m_TransformX = value; }
		}

		public TransformY TransformY
		{
			get { return m_TransformY; }
			set { m_TransformY = value; }
		}

		/// <summary>
		/// The pen to draw with; when null, elements draw in black.
		/// </summary>
		public Pen Pen
		{
			get { return m_Pen; }
			set { m_Pen = value; }
		}

		public DrawPropertyPoint XmlCgPoint
		{
			get { return m_XmlCgPoint; }
			set { m_XmlCgPoint = value; }
		}

		public DrawPropertySegment XmlPlanFeature
		{
			get { return m_XmlPlanFeature; }
			set { m_XmlPlanFeature = value; }
		}

		public DrawPropertySegment XmlParcel
		{
			get { return m_XmlParcel; }
			set { m_XmlParcel = value; }
		}

		public DrawPropertySegment XmlAlignment
		{
			get { return m_XmlAlignment; }
			set { m_XmlAlignment = value; }
		}

		/// <summary>
		/// Lines and curves drawn on their own; hidden unless a caller shows them.
		/// </summary>
		public DrawPropertySegment Segments
		{
			get { return m_Segments; }
			set { m_Segments = value; }
		}
		#endregion

		#region Constructors
		public XmlDrawProperties()
		{
			m_XmlCgPoint = new DrawPropertyPoint();
			m_XmlPlanFeature = new DrawPropertySegment();
			m_XmlParcel = new DrawPropertySegment();
			m_XmlAlignment = new DrawPropertySegment();
			m_Segments = new DrawPropertySegment();
			m_Segments.Visibility = DrawPropertySegment.VisibilityFlags.Hide;
		}

		/// <summary>
		/// Copy with its own point and segment properties, so they can be changed without changing
		/// the source; transforms and pen are shared.
		/// </summary>
		public XmlDrawProperties(XmlDrawProperties other)
		{
			m_TransformX = other.m_TransformX;
			m_TransformY = other.m_TransformY;
			m_Pen = other.m_Pen;
			m_XmlCgPoint = new DrawPropertyPoint(other.m_XmlCgPoint);
			m_XmlPlanFeature = new DrawPropertySegment(other.m_XmlPlanFeature);
			m_XmlParcel = new DrawPropertySegment(other.m_XmlParcel);
			m_XmlAlignment = new DrawPropertySegment(other.m_XmlAlignment);
			m_Segments = new DrawPropertySegment(other.m_Segments);
		}
		#endregion

		#region Drawing helpers
		internal Pen CurrentPen
		{
			get { return m_Pen != null ? m_Pen : Pens.Black; }
		}

		internal PointF ToScreen(Point3D point)
		{
			return new PointF(m_TransformX(point.X), m_TransformY(point.Y));
		}

		/// <summary>
		/// Writes the text just right of and below the screen point, line is the row of text.
		/// </summary>
		internal void DrawText(Graphics g, string text, PointF point, int line)
		{
			if (string.IsNullOrEmpty(text))
				return;
			g.DrawString(text, m_Font, Brushes.Black, point.X + 4, point.Y + 2 + line * m_Font.Height);
		}
		#endregion

		public void Dispose()
		{
			if (m_Pen != null)
				m_Pen.Dispose();
			m_Pen = null;
		}
	}
}
