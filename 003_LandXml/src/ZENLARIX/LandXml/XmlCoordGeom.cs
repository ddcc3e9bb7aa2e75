using System.Collections;
using System.Drawing;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML CoordGeom: a chain of lines and curves, with its features. The chain is measured
	/// by station from StaStart, or from each element's own start station where the file gives it.
	/// </summary>
	public class XmlCoordGeom : XmlGeometry, ISegment
	{
		#region Variables
		private XmlGeometryCollection m_GeometryCollection = new XmlGeometryCollection();
		private ArrayList m_FeatureCollection = new ArrayList();
		private double m_StaStart;
		#endregion

		#region Properties
		public XmlGeometryCollection GeometryCollection
		{
			get { return m_GeometryCollection; }
		}

		public IEnumerable FeatureCollection
		{
			get { return m_FeatureCollection; }
		}

		internal double StaStart
		{
			get { return m_StaStart; }
			set { m_StaStart = value; }
		}

		public Point3D PointStart
		{
			get
			{
				if (m_GeometryCollection.Count == 0)
					return null;
				XmlLine line = m_GeometryCollection[0] as XmlLine;
				return line != null ? line.Geometry.PointStart : ((XmlCurve)m_GeometryCollection[0]).Geometry.PointStart;
			}
		}
		#endregion

		#region Constructors
		public XmlCoordGeom() : base("CoordGeom")
		{
		}

		public XmlCoordGeom(XmlTextReader reader) : base("CoordGeom")
		{
			Read(reader);
			ReadName();
		}
		#endregion

		#region Methods
		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			XmlGeometry geometry = null;
			switch (reader.LocalName)
			{
				case "Line":
					geometry = new XmlLine(reader);
					break;
				case "Curve":
					geometry = new XmlCurve(reader);
					break;
				case "Feature":
					XmlFeature feature = new XmlFeature(reader);
					m_FeatureCollection.Add(feature);
					return feature;
			}
			if (geometry != null)
				m_GeometryCollection.Add(geometry);
			return geometry;
		}

		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			foreach (IXmlGeometry geometry in m_GeometryCollection)
				geometry.Draw(g, properties);
			// A plan feature's chains are drawn one by one from their layers, so each shows the
			// feature's name.
			XmlPlanFeature planFeature = Parent as XmlPlanFeature;
			if (planFeature != null && PointStart != null && properties.XmlPlanFeature.Has(DrawPropertySegment.VisibilityFlags.ShowName))
				properties.DrawText(g, planFeature.Name, properties.ToScreen(PointStart), 0);
		}

		internal override RectangleD GetBoundRect()
		{
			return m_GeometryCollection.BoundRect;
		}

		/// <summary>
		/// Station at the start of each element: its own where it is given, else the end of the
		/// one before.
		/// </summary>
		internal double[] Stations()
		{
			double[] stations = new double[m_GeometryCollection.Count];
			double station = m_StaStart;
			for (int i = 0; i < stations.Length; i++)
			{
				double staStart = ElementStaStart(m_GeometryCollection[i]);
				if (!double.IsNaN(staStart))
					station = staStart;
				stations[i] = station;
				station += ElementLength(m_GeometryCollection[i]);
			}
			return stations;
		}

		private static double ElementStaStart(XmlGeometry element)
		{
			XmlLine line = element as XmlLine;
			return line != null ? line.StaStart : ((XmlCurve)element).StaStart;
		}

		private static double ElementLength(XmlGeometry element)
		{
			XmlLine line = element as XmlLine;
			return line != null ? line.Geometry.Length : ((XmlCurve)element).Geometry.Length;
		}

		public void ProjectPoint(out Point3D projected, out double station, out double offset, Point3D point)
		{
			projected = null;
			station = 0;
			offset = double.MaxValue;
			double[] stations = Stations();
			for (int i = 0; i < stations.Length; i++)
			{
				double along, distance;
				Point3D current;
				XmlLine line = m_GeometryCollection[i] as XmlLine;
				if (line != null)
					current = line.Geometry.Project(point, out along, out distance);
				else
					current = ((XmlCurve)m_GeometryCollection[i]).Geometry.Project(point, out along, out distance);
				if (distance < offset)
				{
					offset = distance;
					projected = current;
					station = stations[i] + along;
				}
			}
		}

		/// <summary>
		/// Point at a station, moved by offset at right angles (positive to the right of the
		/// direction of travel); stations beyond the ends go on along the first or last element.
		/// </summary>
		internal Point3D PointAtStation(double station, double offset)
		{
			double[] stations = Stations();
			int i = 0;
			while (i < stations.Length - 1 && station >= stations[i + 1])
				i++;
			XmlLine line = m_GeometryCollection[i] as XmlLine;
			if (line != null)
				return line.Geometry.PointAt(station - stations[i], offset);
			return ((XmlCurve)m_GeometryCollection[i]).Geometry.PointAt(station - stations[i], offset);
		}
		#endregion
	}
}
