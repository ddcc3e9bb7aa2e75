/*
 * Reads a named LandXML PlanFeature as a list of CoordGeom children, and sets this feature as the
 * parent of each one as it is read. Its two static helpers are shared with XmlParcel. One draws
 * any list of coordinate geometries and can add a name label. The other merges their bounding
 * rectangles.
 */
using System.Collections;
using System.Drawing;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML PlanFeature: a named set of coordinate geometries.
	/// </summary>
	public class XmlPlanFeature : XmlGeometry
	{
		private ArrayList m_CoordGeomCollection = new ArrayList();

		public IList CoordGeomCollection
		{
			get { return m_CoordGeomCollection; }
		}

		/// <summary>
		/// Builds an empty feature without a reader, so the name is assigned directly rather than
		/// read.
		/// </summary>
		internal XmlPlanFeature(string name) : base("PlanFeature")
		{
			Name = name;
		}

		public XmlPlanFeature(XmlTextReader reader) : base("PlanFeature")
		{
			Read(reader);
			ReadName();
		}

		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			if (reader.LocalName != "CoordGeom")
				return null;
			XmlCoordGeom coordGeom = new XmlCoordGeom(reader);
			coordGeom.SetParent(this);
			m_CoordGeomCollection.Add(coordGeom);
			return coordGeom;
		}

		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			DrawCoordGeoms(g, properties, m_CoordGeomCollection, Name, properties.XmlPlanFeature);
		}

		/// <summary>
		/// Draws the chains and, when the properties ask for it, the name at the first point.
		/// </summary>
		internal static void DrawCoordGeoms(Graphics g, XmlDrawProperties properties, IList coordGeoms, string name, DrawPropertySegment segment)
		{
			foreach (XmlCoordGeom coordGeom in coordGeoms)
				coordGeom.Draw(g, properties);
			// The label needs at least one chain, a non-null segment and its ShowName flag. It
			// goes only at the start of the first chain, and is skipped when that point is null.
			if (coordGeoms.Count > 0 && segment != null && segment.Has(DrawPropertySegment.VisibilityFlags.ShowName))
			{
				Point3D start = ((XmlCoordGeom)coordGeoms[0]).PointStart;
				if (start != null)
					properties.DrawText(g, name, properties.ToScreen(start), 0);
			}
		}

		internal static RectangleD BoundRect(IList coordGeoms)
		{
			// Starting from Empty makes an empty list give an empty rectangle; each chain's
			// rectangle is then unioned in.
			RectangleD rect = RectangleD.Empty;
			foreach (XmlCoordGeom coordGeom in coordGeoms)
				rect += coordGeom.GetBoundRect();
			return rect;
		}

		internal override RectangleD GetBoundRect()
		{
			return BoundRect(m_CoordGeomCollection);
		}
	}
}
