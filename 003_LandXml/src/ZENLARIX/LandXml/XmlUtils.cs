using System.Collections;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Searches in feature and property lists, and the point text of LandXML.
	/// </summary>
	public class XmlUtils
	{
		/// <summary>
		/// First feature with this code; null for a null or empty list or when there is none.
		/// </summary>
		public static XmlFeature SearchFeature(IEnumerable features, string code)
		{
			if (features == null)
				return null;
			foreach (XmlFeature feature in features)
			{
				if (feature.Code == code)
					return feature;
			}
			return null;
		}

		/// <summary>
		/// First property with this label; null for a null or empty list or when there is none.
		/// </summary>
		public static XmlProperty SearchProperty(IEnumerable properties, string name)
		{
			if (properties == null)
				return null;
			foreach (XmlProperty property in properties)
			{
				if (property.Label == name)
					return property;
			}
			return null;
		}

		/// <summary>
		/// Point of a LandXML text "northing easting [elevation]".
		/// </summary>
		internal static Point3D ParsePoint(string text)
		{
			string[] values = Split(text, ' ');
			Point3D point = new Point3D(0, 0);
			if (values.Length >= 2)
			{
				point.Y = XmlElement.ToDouble(values[0]);
				point.X = XmlElement.ToDouble(values[1]);
			}
			if (values.Length >= 3)
				point.Z = XmlElement.ToDouble(values[2]);
			return point;
		}

		/// <summary>
		/// The non-empty parts of a text, trimmed; an empty array for null.
		/// </summary>
		internal static string[] Split(string text, char separator)
		{
			ArrayList parts = new ArrayList();
			if (text != null)
			{
				foreach (string part in text.Split(separator, '\t', '\r', '\n'))
				{
					if (part.Trim().Length > 0)
						parts.Add(part.Trim());
				}
			}
			return (string[])parts.ToArray(typeof(string));
		}

		internal static RectangleD BoundRect(Point3D point)
		{
			return new RectangleD(point.X, point.X, point.Y, point.Y);
		}
	}
}
