/*
 * Holds a Feature's Property as a label and a value, read from the label and value attributes.
 * Write sets those same attributes before the base writer runs.
 */
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A LandXML Property of a Feature: a label and its value.
	/// </summary>
	public class XmlProperty : XmlElement
	{
		#region Variables
		private string m_Label;
		private string m_Value;
		#endregion

		#region Properties
		public string Label
		{
			get { return m_Label; }
		}

		public string Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}
		#endregion

		#region Constructors
		public XmlProperty(string name, string value) : base("Property")
		{
			m_Label = name;
			m_Value = value;
		}

		/// <summary>
		/// Label has no setter, so only a constructor fixes it.
		/// </summary>
		public XmlProperty(XmlTextReader reader)
		{
			Read(reader);
			m_Label = GetAttribute("label");
			m_Value = GetAttribute("value");
		}
		#endregion

		public override void Write(XmlTextWriter writer, WriteMethod method)
		{
			SetAttribute("label", m_Label);
			// A null value is passed as an empty string, so SetAttribute never receives null for
			// value.
			SetAttribute("value", m_Value == null ? string.Empty : m_Value);
			base.Write(writer, method);
		}
	}
}
