using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Alignment: its chain of lines and curves (CoordGeom), its cross sections and
	/// its features.
	/// </summary>
	public class XmlAlignment : XmlGeometry
	{
		#region Variables
		private ArrayList m_CoordGeomCollection = new ArrayList();
		private XmlCrossSects m_CrossSects;
		#endregion

		#region Properties
		public IList CoordGeomCollection
		{
			get { return m_CoordGeomCollection; }
		}

		/// <summary>
		/// The cross sections; null when the alignment has none.
		/// </summary>
		public XmlCrossSects CrossSects
		{
			get { return m_CrossSects; }
		}
		#endregion

		#region Constructors
		public XmlAlignment() : base("Alignment")
		{
		}

		public XmlAlignment(XmlTextReader reader) : base("Alignment")
		{
			Read(reader);
			ReadName();
			double staStart = GetAttributeDouble("staStart", 0);
			foreach (XmlCoordGeom coordGeom in m_CoordGeomCollection)
				coordGeom.StaStart = staStart;
		}
		#endregion

		#region Methods
		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			switch (reader.LocalName)
			{
				case "CoordGeom":
					XmlCoordGeom coordGeom = new XmlCoordGeom(reader);
					m_CoordGeomCollection.Add(coordGeom);
					return coordGeom;
				case "CrossSects":
					m_CrossSects = new XmlCrossSects(reader, this);
					return m_CrossSects;
				case "Feature":
					return new XmlFeature(reader);
			}
			return null;
		}

		/// <summary>
		/// The chain of lines and curves (an ISegment), or null when there is none.
		/// </summary>
		public object GetGeometry()
		{
			return m_CoordGeomCollection.Count > 0 ? m_CoordGeomCollection[0] : null;
		}

		/// <summary>
		/// Places every cross-section vertex in plan, for GenerateStringLines.
		/// </summary>
		public void ComputeCrossSection()
		{
			if (m_CrossSects != null)
				m_CrossSects.Compute();
		}

		/// <summary>
		/// The chain, then its name, start symbol and the stations at each element's start, as
		/// the properties ask.
		/// </summary>
		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			DrawPropertySegment alignment = properties.XmlAlignment;
			foreach (XmlCoordGeom coordGeom in m_CoordGeomCollection)
			{
				coordGeom.Draw(g, properties);
				if (alignment.Has(DrawPropertySegment.VisibilityFlags.ShowChainageText))
				{
					double[] stations = coordGeom.Stations();
					for (int i = 0; i < stations.Length; i++)
					{
						XmlLine line = coordGeom.GeometryCollection[i] as XmlLine;
						Point3D start = line != null ? line.Geometry.PointStart : ((XmlCurve)coordGeom.GeometryCollection[i]).Geometry.PointStart;
						properties.DrawText(g, stations[i].ToString("0.000", CultureInfo.InvariantCulture), properties.ToScreen(start), 1);
					}
				}
			}
			ISegment chain = GetGeometry() as ISegment;
			if (chain == null || chain.PointStart == null)
				return;
			PointF p = properties.ToScreen(chain.PointStart);
			if (alignment.Has(DrawPropertySegment.VisibilityFlags.ShowSymbolStart))
				MakeIcons.DrawIcon(g, alignment.SymbolStart, (int)p.X, (int)p.Y, properties.CurrentPen);
			if (alignment.Has(DrawPropertySegment.VisibilityFlags.ShowName))
				properties.DrawText(g, Name, p, 0);
		}

		internal override RectangleD GetBoundRect()
		{
			return XmlPlanFeature.BoundRect(m_CoordGeomCollection);
		}
		#endregion
	}
}
