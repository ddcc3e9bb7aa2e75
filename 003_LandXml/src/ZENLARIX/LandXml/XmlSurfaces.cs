/*
 * Reads a LandXML Surfaces element and builds an XmlSurface for each Surface child, in file order.
 * The surfaces are exposed for enumeration only, and other children are left to the base reader.
 */
using System.Collections;
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Surfaces element and its surfaces.
	/// </summary>
	public class XmlSurfaces : XmlElement
	{
		private ArrayList m_SurfaceCollection = new ArrayList();

		public IEnumerable SurfaceCollection
		{
			get { return m_SurfaceCollection; }
		}

		public XmlSurfaces(XmlTextReader reader)
		{
			Read(reader);
		}

		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			if (reader.LocalName != "Surface")
				return null;
			XmlSurface surface = new XmlSurface(reader);
			m_SurfaceCollection.Add(surface);
			return surface;
		}
	}
}
