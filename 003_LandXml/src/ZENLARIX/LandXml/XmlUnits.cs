/*
 * Reads a LandXML Units element and keeps the linear unit named by the linearUnit attribute of a
 * Metric or Imperial child. It stays at meter when the attribute is absent or unknown.
 */
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Units element: the linear unit of its Metric or Imperial child.
	/// </summary>
	public class XmlUnits : XmlElement
	{
		public enum LinearUnit
		{
			METER,
			MILLIMETER,
			CENTIMETER,
			DECIMETER,
			KILOMETER,
			FTINTL,
			FTUS,
			INCH
		}

		private LinearUnit m_Linear = LinearUnit.METER;

		public LinearUnit Linear
		{
			get { return m_Linear; }
		}

		public XmlUnits(XmlTextReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// Always returns null, so no child is kept as an element. If both Metric and Imperial
		/// appear, the one read last sets the unit.
		/// </summary>
		protected override XmlElement ReadChild(XmlTextReader reader)
		{
			if (reader.LocalName == "Metric" || reader.LocalName == "Imperial")
			{
				switch (reader.GetAttribute("linearUnit"))
				{
					case "millimeter": m_Linear = LinearUnit.MILLIMETER; break;
					case "centimeter": m_Linear = LinearUnit.CENTIMETER; break;
					case "decimeter": m_Linear = LinearUnit.DECIMETER; break;
					case "kilometer": m_Linear = LinearUnit.KILOMETER; break;
					case "foot": m_Linear = LinearUnit.FTINTL; break;
					case "USSurveyFoot": m_Linear = LinearUnit.FTUS; break;
					case "inch": m_Linear = LinearUnit.INCH; break;
					default: m_Linear = LinearUnit.METER; break;
				}
			}
			return null;
		}
	}
}
