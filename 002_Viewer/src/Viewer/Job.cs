/*
 * Job holds one LandXML file with its layers, its detected kind and its linear unit, plus a
 * collection of edits to write back. ParseLandXml fills the layers through the parser and then
 * classifies the job from the geometry found in them. Save and Export both copy the source file to
 * a new name through UpdateLandXml, passing edits to write. For cross-section roads those edits
 * name the layers to export. For road string lines they carry the enabled and disabled state of
 * layers and alignments, kept in the "RR Stringline Layers" feature.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;

using ZENLARIX.LandXml;

namespace Viewer
{
	//=========================================================
	/// <summary>
	/// Summary description for Job.
	/// </summary>
	public class Job
	{
		//=========================================================
		public enum JobType 
		{ 
			Unknown,
			Dtm, 
			Pla, 
			Road, 
			RoadStringLines, 
			RoadCrossSection, 
			Rail, 
			RailSingle, 
			RailDouble, 
			Tunnel 
		}
		public enum JobUnit 
		{
			Unknown,
			Imperial,
			Metric,
		}

		//=========================================================
		private string		m_sFilename;
		private Job.JobType	m_Type;
		private XmlUnits.LinearUnit m_Units;
		private bool		m_IsVisible;
		private LayerCollection	m_LayerCollection;
		/// <summary>
		/// Edits gathered on the job itself. Save and Export both append them after their own
		/// additions.
		/// </summary>
		private ModifiedCollection m_ModifiedCollection;
		//=========================================================
		/// <summary>
		/// name of file (LandXmlObject)
		/// </summary>
		public string Filename
		{
			get { return m_sFilename; }
			set { m_sFilename = value; }
		}
		//---------------------------------------------------------
		public JobType Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}
		//---------------------------------------------------------
		/// <summary>
		/// Units of the job (LandXML)
		/// </summary>
		public XmlUnits.LinearUnit Units
		{
			get { return m_Units; }
			set { m_Units = value; }
		}
		//---------------------------------------------------------
		/// <summary>
		/// public setup visible istate
		/// </summary>
		public bool IsVisible
		{
			get { return m_IsVisible; }
			set { m_IsVisible = value; }
		}//---------------------------------------------------------
		public LayerCollection LayerCollection
		{
			get { return m_LayerCollection; }
			set { m_LayerCollection = value; }
		}
		//---------------------------------------------------------
		public ModifiedCollection ModifiedCollection
		{
			get { return m_ModifiedCollection; }
		}
		//=========================================================
		public Job() : this("None", Job.JobType.Unknown)
		{
			// Only this constructor sets visibility, so jobs built with the two-argument one start
			// hidden.
			IsVisible = true;
		}
		//---------------------------------------------------------
		public Job(string sName, Job.JobType jobType)
		{
			Filename = sName;
			Type = jobType;

			m_LayerCollection = new LayerCollection();
			// Every job starts with a layer named "0", which the parser receives along with the
			// rest of the collection.
			m_LayerCollection.Add("0");//default layer
			m_ModifiedCollection = new ModifiedCollection();
		}
		//---------------------------------------------------------
		/// <summary>
		/// parse LandXml
		/// </summary>
		public bool ParseLandXml()
		{
			Cursor.Current = Cursors.WaitCursor;

			// An empty file name fails at once and restores the cursor.
			if (m_sFilename.Length <= 0)
			{
				Cursor.Current = Cursors.Default;
				return false;
			}

			// The parser fills m_LayerCollection in place.
			ParserLandXML parserLandXML = new ParserLandXML(m_sFilename, m_LayerCollection);
			bool retVal = parserLandXML.Parse();
			if (retVal)
			{
				Units = parserLandXML.UnitJob;
				// Only unknown and road jobs are reclassified. A road job that is not detected as
				// a cross-section job becomes RoadStringLines, whatever the scan found.
				if (Type == Job.JobType.Unknown || Type == Job.JobType.Road)
				{
					Job.JobType oldType = Type;
					DetectJobType();
					if (m_Type != Job.JobType.RoadCrossSection && oldType == Job.JobType.Road)
						m_Type = Job.JobType.RoadStringLines;
				}
			}
			Cursor.Current = Cursors.Default;

			return retVal;
		}
		//---------------------------------------------------------
		private void DetectJobType()
		{
			bool gotType = false;
			m_Type = Job.JobType.Unknown;
			foreach (Layer layer in m_LayerCollection)
			{
				if (layer.GeometryCollection.Count > 0)
				{
					string geoType = layer.GeometryCollection[0].GetType().FullName;
					switch (geoType)
					{
						case "ZENLARIX.LandXml.XmlSurface":
							m_Type = Job.JobType.Dtm;
							break;
						
						case "ZENLARIX.LandXml.XmlAlignment":
							if (layer.IsCrossSectionLayer)
							{
								m_Type = Job.JobType.RoadCrossSection;
								gotType = true;
								break;
							}
							if (layer.GeometryCollection.Count > 1)
							{
								m_Type = Job.JobType.RoadStringLines;
								gotType = true;
							}
							break;

						case "ZENLARIX.LandXml.XmlPlanFeature":
						case "ZENLARIX.LandXml.XmlParcel":
						case "ZENLARIX.LandXml.XmlCgPoint":
							if (layer.IsCrossSectionLayer)
							{
								m_Type = Job.JobType.RoadCrossSection;
								gotType = true;
								break;
							}
							m_Type = Job.JobType.Pla;
							break;
					}
					if (gotType) break;
				}
			}
			Trace.WriteLine("JobType: " + m_Type.ToString());
		}
		//---------------------------------------------------------
		public void Draw(Graphics g, GraphicalSetting prop)
		{
			foreach (Layer layer in LayerCollection)
			{
				if (layer.IsVisible) layer.Draw(g, prop);
			}
		}
		//---------------------------------------------------------
		public bool Export(string fileName, ToolStripProgressBar progressBar)
		{
			Cursor.Current = Cursors.WaitCursor;

			UpdateLandXml updateLandXml = new UpdateLandXml(m_sFilename, fileName);
			// What is added for this export goes into a collection of its own, beside the job's
			// changes, so that a later Save or Export does not write it again out of date.
			ModifiedCollection modifiedCollection = new ModifiedCollection();
			// Alignments switched off for this export only; they are switched on again after it.
			System.Collections.ArrayList switchedOff = new System.Collections.ArrayList();
			switch (m_Type)
			{
				case Job.JobType.RoadCrossSection:
					// This adds the cross-section data to the job's own m_ModifiedCollection.
					SetLandXmlLayersToExport();
					break;

				case Job.JobType.RoadStringLines:
					XmlFeature layerFeature = GetLayersFeature();
					if (layerFeature != null)
					{
						RRStringLineLayersManager manager = new RRStringLineLayersManager(layerFeature);
						foreach (Layer parentLayer in LayerCollection)
						{
							// A disabled layer goes out as a clone of its feature with an empty
							// code. Each of its alignments is switched off and written too.
							if (!parentLayer.IsEnable)
							{
								XmlFeature xLayer = manager.GetLayer(parentLayer.Name);
								XmlFeature xlayerClone = (XmlFeature)xLayer.Clone();
								xlayerClone.Code = string.Empty;
								modifiedCollection.Add(xlayerClone);
								foreach (XmlGeometry geometry in parentLayer.GeometryCollection)
								{
									XmlAlignment alignment = geometry as XmlAlignment;
									if (alignment != null)
									{
										// Only alignments that were on are recorded, so the
										// restore below does not switch on any that the user had
										// already turned off.
										if (alignment.IsEnable)
											switchedOff.Add(alignment);
										alignment.IsEnable = false;
										modifiedCollection.Add(alignment);
									}
								}
							}
							else
							{
								// In an enabled layer, only alignments that are already off are
								// written.
								foreach (XmlGeometry geometry in parentLayer.GeometryCollection)
								{
									XmlAlignment alignment = geometry as XmlAlignment;
									if (alignment != null && !alignment.IsEnable)
										modifiedCollection.Add(alignment);
								}
							}
						}
					}
					break;
			}
			// Exports use DoNotParse while Save uses DoParse, both on the job's changes.
			modifiedCollection.AddRange(ModifiedCollection);
			bool retVal = updateLandXml.Parse(modifiedCollection, progressBar, XmlElement.WriteMethod.DoNotParse);
			// Switches the alignments back on once the file is written, so the job's own state is
			// left as it was before Export.
			foreach (XmlAlignment alignment in switchedOff)
				alignment.IsEnable = true;
			Cursor.Current = Cursors.Default;
			return retVal;
		}
		//---------------------------------------------------------
		public bool Save(string fileName, ToolStripProgressBar progressBar)
		{
			Cursor.Current = Cursors.WaitCursor;

			UpdateLandXml updateLandXml = new UpdateLandXml(m_sFilename, fileName);
			bool retVal = false;
			// The layer clones go into a collection of their own, beside the job's changes, so
			// that a later Save or Export does not write them again out of date.
			ModifiedCollection modifiedCollection = new ModifiedCollection();

			switch (m_Type)
			{
				case Job.JobType.RoadCrossSection:
					// The alignment that carries the cross-sections is taken from the first
					// layer's first geometry. Unlike Export, every layer is listed here, enabled
					// or not.
					XmlAlignment alignment = m_LayerCollection[0].GeometryCollection[0] as XmlAlignment;
					alignment.CrossSects.LayersToExportCollection.Clear();
					foreach (Layer layer in LayerCollection)
					{
						alignment.CrossSects.LayersToExportCollection.Add(layer.Name);
					}
					break;

				case Job.JobType.RoadStringLines:
					XmlFeature layerFeature = GetLayersFeature();
					// Without the "RR Stringline Layers" feature there are no layer states to
					// write, and the file is written with the job's changes alone.
					if (layerFeature == null) break;
					RRStringLineLayersManager mananger = new RRStringLineLayersManager(layerFeature);

					foreach (Layer parentLayer in LayerCollection)
					{
						XmlFeature xlayer = null;
						StringBuilder disabled = new StringBuilder();

						// A disabled layer gets the disabled flag in its feature.
						if (!parentLayer.IsEnable)
						{
							xlayer = mananger.GetLayer(parentLayer.Name);
							mananger.SetDisabled(xlayer, true);
						}

						disabled.Length = 0;
						// Gathers the names of disabled geometries. For example, A and C build
						// ",A,C", which becomes "A,C" in the DisabledStrLns property.
						foreach (XmlGeometry geometry in parentLayer.GeometryCollection)
						{
							if (!geometry.IsEnable)
								disabled.Append("," + geometry.Name);
						}
						if (disabled.Length != 0)
						{
							// A layer that is enabled but has disabled geometries still needs its
							// feature, so it is fetched here.
							if (xlayer == null)
								xlayer = mananger.GetLayer(parentLayer.Name);
							string sDisabledProperty = disabled.ToString();
							if (sDisabledProperty[0] == ',') sDisabledProperty = sDisabledProperty.Remove(0, 1);
							xlayer.AddProperty(new XmlProperty("DisabledStrLns", sDisabledProperty));
						}
						if (xlayer != null)
						{
							modifiedCollection.Add(xlayer.Clone());	// do some cloning, or Write() won't be call in ModifiedCollection
							xlayer = null;
						}
					}
					break;
			}
			modifiedCollection.AddRange(ModifiedCollection);
			retVal = updateLandXml.Parse(modifiedCollection, progressBar, XmlElement.WriteMethod.DoParse);
			Cursor.Current = Cursors.Default;
			return retVal;
		}
		/// <summary>
		/// Unlike Save, lists only layers that are both cross-section and enabled.
		/// </summary>
		private void SetLandXmlLayersToExport()
		{
			XmlAlignment alignment = m_LayerCollection[0].GeometryCollection[0] as XmlAlignment;
			alignment.CrossSects.LayersToExportCollection.Clear();
			foreach (Layer layer in LayerCollection)
			{
				if (layer.IsCrossSectionLayer &&
					layer.IsEnable)
					alignment.CrossSects.LayersToExportCollection.Add(layer.Name);
			}
            m_ModifiedCollection.Add(alignment.CrossSects);
		}
		//---------------------------------------------------------
		private XmlFeature GetLayersFeature()
		{
			XmlFeature layerFeature = null;

			foreach (Layer layer in LayerCollection)
			{
				foreach (XmlGeometry geometry in layer.GeometryCollection)
				{
					XmlAlignment alignment = geometry as XmlAlignment;
					if (alignment != null)
					{
						XmlAlignments alignments = alignment.Parent as XmlAlignments;
						if (alignments != null)
						{
							if (alignments.FeatureCollection != null)
							{
								layerFeature = XmlUtils.SearchFeature(alignments.FeatureCollection, "RR Stringline Layers");
							}
						}
					}
					if (layerFeature != null) break;
				}
				if (layerFeature != null) break;
			}
			if (layerFeature == null)
				Trace.WriteLine("GetLayersFeature in Job is null");
			return layerFeature;
		}
	}
}
