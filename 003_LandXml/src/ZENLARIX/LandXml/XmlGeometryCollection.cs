using System.Collections;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// The geometries of a layer or of a coordinate geometry, in drawing order.
	/// </summary>
	public class XmlGeometryCollection : CollectionBase
	{
		public XmlGeometry this[int index]
		{
			get { return (XmlGeometry)List[index]; }
		}

		/// <summary>
		/// Union of the members' extents; RectangleD.Empty when there is none.
		/// </summary>
		public RectangleD BoundRect
		{
			get
			{
				RectangleD rect = RectangleD.Empty;
				foreach (XmlGeometry geometry in List)
					rect += geometry.GetBoundRect();
				return rect;
			}
		}

		public void Add(IXmlGeometry geometry)
		{
			List.Add(geometry);
		}

		public void Remove(IXmlGeometry geometry)
		{
			List.Remove(geometry);
		}
	}
}
