using System.Collections;
using System.Globalization;
using System.Xml;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// An element read from a LandXML file: its tag, attributes, text and children, with the line
	/// and position of its start tag. Children that are not modelled are kept as they were read, so
	/// that writing the element loses nothing of the source.
	/// </summary>
	public class XmlElement : IXmlElement
	{
		#region Types
		public enum WriteMethod
		{
			/// <summary>Everything, so that the file reads back into the same model.</summary>
			DoParse,
			/// <summary>As DoParse, leaving out what is not enabled.</summary>
			DoNotParse
		}
		#endregion

		#region Variables
		private static XmlDocument m_Document = new XmlDocument();

		private int m_LineNumber;
		private int m_LinePosition;
		protected string m_Tag;
		protected string m_Text;
		protected ArrayList m_AttributeNames = new ArrayList();
		protected ArrayList m_AttributeValues = new ArrayList();
		/// <summary>
		/// Children in source order: XmlElement for modelled ones, XmlNode for the others.
		/// </summary>
		protected ArrayList m_Children = new ArrayList();
		#endregion

		#region Properties
		public int LineNumber
		{
			get { return m_LineNumber; }
		}

		public int LinePosition
		{
			get { return m_LinePosition; }
		}
		#endregion

		#region Constructors
		protected XmlElement()
		{
		}

		protected XmlElement(string tag)
		{
			m_Tag = tag;
		}
		#endregion

		#region Reading
		/// <summary>
		/// Reads the element the reader stands on, with its whole subtree. The reader is left on
		/// the element's end tag, or on the element itself when it is empty.
		/// </summary>
		protected void Read(XmlTextReader reader)
		{
			m_Tag = reader.LocalName;
			m_LineNumber = reader.LineNumber;
			m_LinePosition = reader.LinePosition;
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					if (reader.Name != "xmlns" && !reader.Name.StartsWith("xmlns:"))
					{
						m_AttributeNames.Add(reader.Name);
						m_AttributeValues.Add(reader.Value);
					}
				} while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}
			if (reader.IsEmptyElement)
				return;
			reader.Read();
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						XmlElement child = ReadChild(reader);
						if (child != null)
						{
							m_Children.Add(child);
							reader.Read();
						}
						else
						{
							m_Children.Add(m_Document.ReadNode(reader));
						}
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
						m_Text += reader.Value;
						reader.Read();
						break;
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						reader.Read();
						break;
					default:
						m_Children.Add(m_Document.ReadNode(reader));
						break;
				}
			}
		}

		/// <summary>
		/// Reads a child element that this element models, or returns null (the child is then
		/// kept as it is).
		/// </summary>
		protected virtual XmlElement ReadChild(XmlTextReader reader)
		{
			return null;
		}

		protected string GetAttribute(string name)
		{
			int index = m_AttributeNames.IndexOf(name);
			return index < 0 ? null : (string)m_AttributeValues[index];
		}

		/// <summary>
		/// Sets an attribute; an attribute that the element does not have is not added for a null
		/// value.
		/// </summary>
		protected void SetAttribute(string name, string value)
		{
			int index = m_AttributeNames.IndexOf(name);
			if (index >= 0)
				m_AttributeValues[index] = value == null ? string.Empty : value;
			else if (value != null)
			{
				m_AttributeNames.Add(name);
				m_AttributeValues.Add(value);
			}
		}

		protected double GetAttributeDouble(string name, double defaultValue)
		{
			string value = GetAttribute(name);
			return string.IsNullOrEmpty(value) ? defaultValue : ToDouble(value);
		}

		/// <summary>
		/// Text of the first kept child with this tag, or null.
		/// </summary>
		protected string GetChildText(string tag)
		{
			foreach (object child in m_Children)
			{
				XmlNode node = child as XmlNode;
				if (node != null && node.LocalName == tag)
					return node.InnerText;
			}
			return null;
		}

		public static double ToDouble(string value)
		{
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static string ToString(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}
		#endregion

		#region Writing
		/// <summary>
		/// Writes the whole element.
		/// </summary>
		public virtual void Write(XmlTextWriter writer, WriteMethod method)
		{
			writer.WriteStartElement(m_Tag);
			for (int i = 0; i < m_AttributeNames.Count; i++)
				writer.WriteAttributeString((string)m_AttributeNames[i], (string)m_AttributeValues[i]);
			if (!string.IsNullOrEmpty(m_Text))
				writer.WriteString(m_Text);
			WriteChildren(writer, method);
			writer.WriteEndElement();
		}

		protected virtual void WriteChildren(XmlTextWriter writer, WriteMethod method)
		{
			foreach (object child in m_Children)
				WriteChild(writer, child, method);
		}

		/// <summary>
		/// Writes a modelled child, or a kept one as it was read.
		/// </summary>
		protected static void WriteChild(XmlTextWriter writer, object child, WriteMethod method)
		{
			XmlElement element = child as XmlElement;
			if (element != null)
				element.Write(writer, method);
			else
				((XmlNode)child).WriteTo(writer);
		}
		#endregion

		#region Copy
		/// <summary>
		/// Deep copy that keeps the source line and position.
		/// </summary>
		protected XmlElement DeepCopy()
		{
			XmlElement copy = (XmlElement)MemberwiseClone();
			copy.m_AttributeNames = (ArrayList)m_AttributeNames.Clone();
			copy.m_AttributeValues = (ArrayList)m_AttributeValues.Clone();
			copy.m_Children = new ArrayList(m_Children.Count);
			foreach (object child in m_Children)
			{
				XmlElement element = child as XmlElement;
				if (element != null)
					copy.m_Children.Add(element.DeepCopy());
				else
					copy.m_Children.Add(((XmlNode)child).CloneNode(true));
			}
			copy.OnCopied();
			return copy;
		}

		/// <summary>
		/// Lets a copy rebuild what it holds besides the children list.
		/// </summary>
		protected virtual void OnCopied()
		{
		}
		#endregion
	}
}
