using System.Collections;
using System.Xml;
using ZENLARIX.Geometry;
using ZENLARIX.LandXml;
using ZENLARIX.Utils;

namespace Viewer
{
	/// <summary>
	/// Walks the file node by node and adds each recognised element to a layer. Layer 0 collects
	/// any element that has no layer name.
	/// </summary>
	public class ParserLandXML : XmlTextReader
	{
		private enum LandXmlElement
		{
			Unknown,
			CgPoint,
			Line,
			Curve,
			IrregularLine,
			Surface,
			Definition,
			P,
			F,
		};
 
		private enum ProcesingElement
		{
			None,
			Pla,
			Dtm,
			Aligment,
		}

		private ProcesingElement m_Procesing;
		private Hashtable m_StrlnCollection;

		private XmlGeometryCollection m_GeometryCollection;

		private LayerCollection m_LayerCollection;

		private XmlUnits.LinearUnit m_Unit;
		/// <summary>
		/// Gets or sets the linear unit of the job.
		/// </summary>
		public XmlUnits.LinearUnit UnitJob
		{
			get { return this.m_Unit; }
			set { this.m_Unit = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected ParserLandXML() {}
		public ParserLandXML(string fileName, LayerCollection layerCollection) : base(fileName)
		{
			this.XmlResolver = null;
			this.m_LayerCollection = layerCollection;
			this.m_Procesing = ProcesingElement.None;
			this.m_GeometryCollection = new XmlGeometryCollection();
			this.m_StrlnCollection = new Hashtable(20);
		}

		/// <summary>
		/// Procesa el archivo fuente
		/// </summary>
		public bool Parse()
		{
			try
			{
				WhitespaceHandling = WhitespaceHandling.None;
				while (this.Read())
				{
					switch (this.NodeType)
					{
						case XmlNodeType.Element:
							StartElement(this);
							break;
						case XmlNodeType.EndElement:
							EndElement(this);
							break;
					}
				}
			}
			catch (XmlException ex)
			{
				Log.Error(ex, this.ToString());
			}
			finally
			{
				if (this != null)
					this.Close();
			}
			return true;
		}

		private void StartElement(XmlTextReader oNode)
		{
			// While a section is being processed, each start tag goes to that section's handler;
			// outside any section, only container tags are checked.
			switch( m_Procesing )
			{
				case ProcesingElement.Pla:
					StartElementPla(oNode);
					break;

				case ProcesingElement.Dtm:
					StartElementDtm(oNode);
					break;

				case ProcesingElement.Aligment:
					StartElementAligment(oNode);
					break;

				default:
					switch(oNode.Name)
					{
						// The Surfaces constructor takes the reader and the whole section is
						// handled at once, so the state goes back to None straight away.
						case "Surfaces":
							// xml de definicion de superficies
							m_Procesing = ProcesingElement.Dtm;
							StartElementDtm(oNode);
							m_Procesing = ProcesingElement.None;
							break;
						// Alignments is treated the same way: the state is cleared at once, so
						// EndElementAligment only runs if a later tag sets the Aligment state
						// again.
						case "Alignments":
							// xml de definicion de aligments
							m_Procesing = ProcesingElement.Aligment;
							StartElementAligment(oNode);
							m_Procesing = ProcesingElement.None;
							break;
						case "PlanFeatures":
						case "Parcels":
						case "CgPoints":
							// xml de definición de planes
							m_Procesing = ProcesingElement.Pla;
							break;
						case "Units":
							// unidad lineal del archivo
							this.m_Unit = new XmlUnits(oNode).Linear;
							break;
					}
					break;
			}
		}

		private void EndElement(XmlTextReader oNode)
		{
			switch( m_Procesing )
			{
				case ProcesingElement.Dtm:
					EndElementDtm(oNode);
					break;
				case ProcesingElement.Pla:
					EndElementPla(oNode);
					break;
				case ProcesingElement.Aligment:
					EndElementAligment(oNode);
					break;
			}
		}

		/// <summary>
		/// Se encuentran en el nodo de la definición de superficies (dtm)
		///	El nombre del layer es el nombre de las superficies
		/// </summary>
		/// <param name="oNode"></param>
		private void StartElementDtm(XmlTextReader oNode)
		{
			switch( oNode.Name )
			{
				case "Surfaces":
					XmlSurfaces xmlSurfaces = new XmlSurfaces(oNode);
					foreach( XmlSurface surface in xmlSurfaces.SurfaceCollection )
					{
						// Surfaces that share a name go into the same layer, given that Add
						// returns the layer for a name that is already present.
						m_LayerCollection.Add(surface.Name).GeometryCollection.Add(surface);
					}
					break;
			}
		}

		/// <summary>
		/// Fin del nodo sufracesde la definición del archivo Landxml
		/// </summary>
		/// <param name="oNode"></param>
		private void EndElementDtm(XmlTextReader oNode)
		{
			switch(oNode.Name)
			{
				case "Surfaces":
					m_Procesing = ProcesingElement.None;
					break;
			}
		}

		/// <summary>
		/// Primer nodo de la definición de planes del archivo Landxml
		/// </summary>
		/// <param name="oNode"></param>
		private void StartElementPla(XmlTextReader oNode)
		{
			string layerName = string.Empty;

			switch(oNode.Name)
			{
				case "CgPoint":
					XmlCgPoint cgpoint = new XmlCgPoint(oNode);
					// A point with no code goes to layer 0; otherwise its code names the layer.
					if (string.IsNullOrEmpty(cgpoint.Code))
						m_LayerCollection[0].GeometryCollection.Add(cgpoint);
					else
					{
						m_LayerCollection.Add(cgpoint.Code).GeometryCollection.Add(cgpoint);
					}
					break;

				case "PlanFeature":
					XmlPlanFeature planFeature = new XmlPlanFeature(oNode);
					foreach (XmlCoordGeom coordGeom in planFeature.CoordGeomCollection)
					{
						// Each coordinate geometry is placed on its own layer, so one plan feature
						// can be split across several layers.
						XmlFeature feature = XmlUtils.SearchFeature(coordGeom.FeatureCollection, "Layer");
						if (feature != null)
						{
							m_LayerCollection.Add(feature.Text).GeometryCollection.Add(coordGeom);
						}
						else
						{
							m_LayerCollection[0].GeometryCollection.Add(coordGeom);
						}
					}
					break;

				case "Parcel":
					XmlParcel parcel = new XmlParcel(oNode);
					// A parcel is not split. It takes the first Layer feature found among its
					// geometries, or layer 0 if none has one.
					foreach (XmlCoordGeom coordGeom in parcel.CoordGeomCollection)
					{
						XmlFeature feature = XmlUtils.SearchFeature(coordGeom.FeatureCollection, "Layer");
						if (feature != null)
						{
							layerName = feature.Text;
							break;
						}
					}
					if (layerName == string.Empty)
						m_LayerCollection[0].GeometryCollection.Add(parcel);
					else
					{
						m_LayerCollection.Add(layerName).GeometryCollection.Add(parcel);
					}
					break;
			}
		}

		/// <summary>
		/// Final de nodo de definición de planes
		/// </summary>
		/// <param name="oNode"></param>
		private void EndElementPla(XmlTextReader oNode)
		{
			switch(oNode.Name)
			{
				case "PlanFeatures":
				case "CgPoints":
				case "Parcels":
					m_Procesing = ProcesingElement.None;
					break;
			}
		}

		/// <summary>
		/// Se encuentran los datos del alineamiento en el nodo Alignments.
		/// Cross Section: se calcula la seccion transversal y se genera un layer por cada nombre de layer.
		/// </summary>
		/// <param name="oNode"></param>
		private void StartElementAligment(XmlTextReader oNode)
		{
			XmlAlignments alignments;
			switch( oNode.Name )
			{
				case "Alignments":
					alignments = new XmlAlignments(oNode);
					if (alignments.FeatureCollection != null)
					{
						// nodo que define los stringline por defecto (FG)
						foreach (XmlFeature feature in alignments.FeatureCollection)
						{
							if (feature.Code == "RR Stringline Layers")
							{
								RRStringLineLayersManager manager = new RRStringLineLayersManager(feature);
								// Each pass moves the manager's current layer, which the calls below
								// answer for.
								foreach( XmlFeature layerFeature in manager)
								{
									foreach (string stringLineName in manager.GetStringLinesNames())
									{
										XmlAlignment xmlAlignment = alignments.GetAlignment(stringLineName);
										if (xmlAlignment != null)
										{
											Layer layer = this.m_LayerCollection.Add(manager.GetLayerName());
											layer.GeometryCollection.Add(xmlAlignment);
											// The whole layer takes its enabled state from the
											// manager; disabled string lines are then switched off
											// one by one below.
											layer.IsEnable = !manager.IsDisabled();
										}
									}
									foreach (string stringLineName in manager.GetStringLinesDisabled())
									{
										XmlAlignment xmlAlignment = alignments.GetAlignment(stringLineName);
										if (xmlAlignment != null)
										{
											xmlAlignment.IsEnable = false;
										}
									}
								}
							}
						}
					}
					else
					{
						// seccion transversal
						XmlAlignment xmlAlignment = (XmlAlignment)alignments.AlignmentCollection[0];
						this.m_LayerCollection[0].GeometryCollection.Add(xmlAlignment);
						if (xmlAlignment.CrossSects != null)
						{
							// Cross sections are computed before their layer names are read,
							// because the string lines are built from the computed sections.
							xmlAlignment.ComputeCrossSection();
							foreach (string layerName in xmlAlignment.CrossSects.LayerNameCollection)
							{
								this.m_LayerCollection.Add(layerName).GeometryCollection.Add(xmlAlignment.CrossSects.GenerateStringLines(layerName));
								// This marks the last layer in the collection, which is only the
								// layer just added if Add appends a new one; a layer that already
								// existed is not the one marked.
								this.m_LayerCollection[this.m_LayerCollection.Count - 1].IsCrossSectionLayer = true;
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Finaliza el procesamiento de los datos del aligment
		/// </summary>
		/// <param name="oNode"></param>
		private void EndElementAligment(XmlTextReader oNode)
		{
			switch(oNode.Name)
			{
				case "Alignments":
					m_Procesing = ProcesingElement.None;
					break;
			}
		}

		private void AddLocalGeometryCollection()
		{
		}
	}
}
