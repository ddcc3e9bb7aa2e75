/*
 * Turns each Definition child of a Surface into triangles. It first indexes every Pnts/P point by
 * its id and grows the bounding rectangle, then resolves each Faces/F entry to three points. Draw
 * outlines the stored triangles.
 */
using System.Collections;
using System.Drawing;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Surface: the points (Pnts/P) and triangles (Faces/F) of its Definition. It draws
	/// the triangles' edges.
	/// </summary>
	public class XmlSurface : XmlGeometry
	{
		#region Variables
		/// <summary>
		/// Each face as an array of its three points.
		/// </summary>
		private ArrayList m_Faces = new ArrayList();
		private RectangleD m_BoundRect = RectangleD.Empty;
		#endregion

		public XmlSurface(XmlTextReader reader) : base("Surface")
		{
			Read(reader);
			ReadName();
			foreach (object child in m_Children)
			{
				XmlNode definition = child as XmlNode;
				if (definition != null && definition.LocalName == "Definition")
					ReadDefinition(definition);
			}
		}

		private void ReadDefinition(XmlNode definition)
		{
			// Keyed by the id text; a repeated id keeps the last point read.
			Hashtable points = new Hashtable();
			foreach (XmlNode group in definition.ChildNodes)
			{
				if (group.LocalName != "Pnts")
					continue;
				foreach (XmlNode p in group.ChildNodes)
				{
					if (p.LocalName != "P" || p.Attributes["id"] == null)
						continue;
					Point3D point = XmlUtils.ParsePoint(p.InnerText);
					points[p.Attributes["id"].Value] = point;
					m_BoundRect += XmlUtils.BoundRect(point);
				}
			}
			// Faces are read in a second pass, so every point of the Definition is known whatever
			// order the Pnts and Faces groups come in.
			foreach (XmlNode group in definition.ChildNodes)
			{
				if (group.LocalName != "Faces")
					continue;
				foreach (XmlNode f in group.ChildNodes)
				{
					if (f.LocalName != "F")
						continue;
					string[] ids = XmlUtils.Split(f.InnerText, ' ');
					// Faces with fewer than three ids, or naming an unknown id, are skipped, and
					// ids past the third are ignored. For example, "1 2 9" with no point 9 adds no
					// face.
					if (ids.Length < 3 || points[ids[0]] == null || points[ids[1]] == null || points[ids[2]] == null)
						continue;
					m_Faces.Add(new Point3D[] { (Point3D)points[ids[0]], (Point3D)points[ids[1]], (Point3D)points[ids[2]] });
				}
			}
		}

		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			Pen pen = properties.CurrentPen;
			foreach (Point3D[] face in m_Faces)
			{
				g.DrawPolygon(pen, new PointF[] { properties.ToScreen(face[0]), properties.ToScreen(face[1]), properties.ToScreen(face[2]) });
			}
		}

		internal override RectangleD GetBoundRect()
		{
			return m_BoundRect;
		}
	}
}
