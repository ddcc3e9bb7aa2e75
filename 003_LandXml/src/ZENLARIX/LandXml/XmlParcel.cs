/*
 * Reads a LandXML Parcel and collects its CoordGeom children in file order. Drawing and the
 * bounding rectangle both pass that list to the shared XmlPlanFeature helpers, together with the
 * parcel's name and the parcel draw settings.
 */
using System.Collections;
using System.Drawing;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Parcel: a named area bounded by coordinate geometries.
	/// </summary>
	public class XmlParcel : XmlGeometry
	{
		private ArrayList m_CoordGeomCollection = new ArrayList();

		public IList CoordGeomCollection
		{
			get { return m_CoordGeomCollection; }
		}

		public XmlParcel() : base("Parcel")
		{
		}

		public XmlParcel(XmlTextReader reader) : base("Parcel")
		{
			Read(reader);
			ReadName();
		}

		/// <summary>
		/// Only CoordGeom children are collected here; for any other child name, null goes back to
		/// the base reader.
		/// </summary>
		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			if (reader.LocalName != "CoordGeom")
				return null;
			XmlCoordGeom coordGeom = new XmlCoordGeom(reader);
			m_CoordGeomCollection.Add(coordGeom);
			return coordGeom;
		}

		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			XmlPlanFeature.DrawCoordGeoms(g, properties, m_CoordGeomCollection, Name, properties.XmlParcel);
		}

		internal override RectangleD GetBoundRect()
		{
			return XmlPlanFeature.BoundRect(m_CoordGeomCollection);
		}
	}
}
