using System.Collections;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Orders elements as they stand in the source file: by line, then by position.
	/// </summary>
	public class XmlElementComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			XmlElement a = (XmlElement)x;
			XmlElement b = (XmlElement)y;
			if (a.LineNumber != b.LineNumber)
				return a.LineNumber.CompareTo(b.LineNumber);
			return a.LinePosition.CompareTo(b.LinePosition);
		}
	}
}
