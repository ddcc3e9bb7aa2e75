/*
 * Reads a LandXML file to its end and keeps the single alignment found under an Alignments
 * element. Parse walks the elements, skipping whitespace, and hands the reader to XmlAlignments at
 * each Alignments element. It stores that alignment only when exactly one is present. Otherwise
 * the XmlException is caught and printed to the console, and the reader is closed in every case.
 */
using System;
using System.Xml;
using ZENLARIX.LandXml;


namespace Editor
{
	public class ParserLandXML : XmlTextReader
	{

		XmlAlignment m_XmlAlignment;
		public XmlAlignment XmlAlignment
		{
			get
			{
				return m_XmlAlignment;
			}
		}

		protected ParserLandXML(){}

		public ParserLandXML(string fileName) : base(fileName)
		{
		}


		public bool Parse()
		{
			try
			{
				this.WhitespaceHandling = WhitespaceHandling.None;

				// enumerate the LandXML.
				while (this.Read())
				{
					//*************** NODE TYPE: Element
					// get this element type.
					if (this.NodeType == XmlNodeType.Element)
					{
						// we are looking for the Alignments element
						if (this.Name == "Alignments")
						{
							// Load the alignments.
							StartElementAligment(this);  
						}  
					} // if (this.NodeType == XmlNodeType.Element)    
				} // while (this.Read())
			} // try
			catch (XmlException ex)
			{
				Console.WriteLine(ex.Message);
			}
			finally
			{
				if (null != this)
				{
					this.Close();
				}
			}

			// The result is true whether or not an alignment was read, so callers must check
			// XmlAlignment for null.
			return (true);
		}



		private void StartElementAligment(XmlTextReader oNode)
		{
			switch (oNode.Name)
			{
				case "Alignments":
					XmlAlignments oAlignments = new XmlAlignments(oNode);
					if ( oAlignments.AlignmentCollection.Count == 1 )
					{
						m_XmlAlignment = (XmlAlignment)oAlignments.AlignmentCollection[0]; 
					}
                    else
                    {
                        throw new XmlException("Alignment not readed");
                    }

					break;
			}
		}
	}
}
