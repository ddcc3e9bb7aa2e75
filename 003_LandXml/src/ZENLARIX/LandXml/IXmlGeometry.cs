using System.Drawing;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// An element that can draw itself.
	/// </summary>
	public interface IXmlGeometry
	{
		void Draw(Graphics g, XmlDrawProperties properties);
	}
}
