using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using ZENLARIX.Geometry;
using ZENLARIX.LandXml;
using ZENLARIX.Utils;
using XmlElement = ZENLARIX.LandXml.XmlElement;

namespace Viewer
{
	/// <summary>
	/// Actualiza LandXml modificado
	/// </summary>
	public class UpdateLandXml
	{
		private XmlTextWriter m_Writer;
		private XmlTextReader m_Reader;
		private ModifiedCollection m_ModifiedCollection;


		/// <summary>
		/// Constructor. Crea el xml que tiene como contetido el LandXml modificado
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="fileNameNew">File name new.</param>
		public UpdateLandXml(string fileName, string fileNameNew)
		{
			this.m_Reader = new XmlTextReader(fileName);
			this.m_Reader.XmlResolver = null;
			this.m_Writer = new XmlTextWriter(fileNameNew, null);
			this.m_Writer.Formatting = Formatting.Indented;
			this.m_Writer.Indentation = 1;
		}
		/// <summary>
		/// Parse the specified modifiedCollection, progressBar and method.
		/// </summary>
		/// <param name="modifiedCollection">Modified collection.</param>
		/// <param name="progressBar">Progress bar.</param>
		/// <param name="method">Method.</param>
		public bool Parse(ModifiedCollection modifiedCollection, ToolStripProgressBar progressBar, XmlElement.WriteMethod method)
		{
			if (modifiedCollection.Count == 0)
			{
				Trace.WriteLine("No modification, then write all landxml");
				this.m_Writer.WriteNode(m_Reader, false);
				this.m_Reader.Close();
				this.m_Writer.Close();
				return true;
			}

			this.m_ModifiedCollection = modifiedCollection;
			if (progressBar != null)
			{
				progressBar.Minimum = 0;
				progressBar.Maximum = this.m_ModifiedCollection.Count + 5;
				progressBar.Value = 0;
				progressBar.Visible = true;
			}
			// Sorting brings the modified elements into source order, so a single forward pass
			// over the reader can meet each one in turn; unsorted entries would be passed by and
			// never written.
			this.m_ModifiedCollection.Sort(new XmlElementComparer());

			// getting first element to process
			int current = -1;
			XmlElement xmlElement = null;
			do
			{
				current++;
				if (current >= this.m_ModifiedCollection.Count)
					break;
				xmlElement = (XmlElement)this.m_ModifiedCollection[current];
			} while (xmlElement.LineNumber == 0 && xmlElement.LinePosition == 0);

			// If every element lacks a position, the loop ends with the last of them, and its 0,0
			// position still never matches a reader node.
			int lineNumber = xmlElement.LineNumber;
			int linePosition = xmlElement.LinePosition;
			// Set to false when the copy stops on an error, as the new file is then incomplete.
			bool retVal = true;

			try
			{
				this.m_Reader.WhitespaceHandling = WhitespaceHandling.None;

				bool skip = false;
				// After Skip the reader already stands on the next node, so that node is handled
				// without calling Read again; calling it would drop a node.
				while (skip || this.m_Reader.Read())
				{
					skip = false;
					switch (this.m_Reader.NodeType)
					{
						case XmlNodeType.Element:
							// A node is identified only by its line and position in the source
							// file, so the modified element must keep those values from when it
							// was read.
							if (lineNumber != this.m_Reader.LineNumber || linePosition != this.m_Reader.LinePosition)
							{
								WriteTag(this.m_Writer, this.m_Reader);
							}
							else
							{
								//else node xml matchs with node modified then write
								if (progressBar != null)
									progressBar.Value += 1;

								// if not empty element then skip all childs elements
								if (!this.m_Reader.IsEmptyElement)
								{
									// Skip jumps over the whole subtree, including its end tag, so
									// no EndElement reaches the writer for a replaced element.
									this.m_Reader.Skip();
									skip = true;
								}

								// write element modified
								xmlElement.Write(this.m_Writer, method);
								// Several entries can share one source position; only the first is
								// written, and the rest are stepped over until the position
								// changes, as are entries inside the subtree just written (before
								// the node the reader now stands on).
								if (current < this.m_ModifiedCollection.Count - 1)
								{
									do
									{
										current++;
										if (current > this.m_ModifiedCollection.Count - 1)
											break;
										xmlElement = (XmlElement)this.m_ModifiedCollection[current];
									} while ((xmlElement.LineNumber == lineNumber && xmlElement.LinePosition == linePosition)
										|| (skip && (xmlElement.LineNumber < this.m_Reader.LineNumber || (xmlElement.LineNumber == this.m_Reader.LineNumber && xmlElement.LinePosition < this.m_Reader.LinePosition))));

									if (current >= this.m_ModifiedCollection.Count)
									{
										// A line number of -1 never matches the reader, so every
										// remaining node is copied through unchanged.
										lineNumber = -1;
										// This break only leaves the switch, and the copy goes on
										// until the reader ends.
										break;
									}

									lineNumber = xmlElement.LineNumber;
									linePosition = xmlElement.LinePosition;

								}
								else
									lineNumber = -1;
							}
							break;

						case XmlNodeType.EndElement:
							// The start tag was left open by WriteTag, so each end tag in the
							// source closes it here.
							this.m_Writer.WriteEndElement();
							break;

						case XmlNodeType.Text:
							this.m_Writer.WriteString(this.m_Reader.Value);
							break;

						// The declaration is dropped instead of being written in the middle of the
						// output.
						case XmlNodeType.XmlDeclaration:
							break;

						// WriteNode moves the reader on to the next node, which is handled without
						// calling Read again.
						default:								//xml, declaraction, etc
							this.m_Writer.WriteNode(this.m_Reader, false);
							skip = !this.m_Reader.EOF;
							break;
					}
				}
			}
			catch (XmlException ex)
			{
				Log.Error(ex, this.ToString());
				retVal = false;
			}
			catch (System.Exception ex)
			{
				Log.Error(ex, this.ToString());
				retVal = false;
			}
			finally
			{
				if (this.m_Reader != null)
					this.m_Reader.Close();
				if (this.m_Writer != null)
					this.m_Writer.Close();
			}
			if (progressBar != null)
				progressBar.Visible = false;
			return retVal;
		}

		/// <summary>
		/// The start tag is left open unless the source element is empty, and the matching
		/// EndElement closes it later; closing it here would flatten child elements into siblings.
		/// </summary>
		private void WriteTag(XmlTextWriter writer, XmlTextReader node)
		{
			// escritura de la etiqueta
			writer.WriteStartElement(node.LocalName);

			// atributos
			if (node.HasAttributes)
				writer.WriteAttributes(node, false);

			// valor
			if (node.HasValue)
				writer.WriteString(node.Value);

			// fin de la etiqueta 
			if (node.IsEmptyElement)
				writer.WriteEndElement();
		}
	}
}
