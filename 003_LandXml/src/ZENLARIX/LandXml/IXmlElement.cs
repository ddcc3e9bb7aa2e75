namespace ZENLARIX.LandXml
{
	/// <summary>
	/// An element of a LandXML file.
	/// </summary>
	public interface IXmlElement
	{
	}
}
