/*
 * Loads the drawing's display settings from the shared application storage: whether the scale is
 * shown, plus the visibility flags of the point, plan feature, parcel and alignment geometry held
 * in an XmlDrawProperties. The constructor either reads the five stored values or, on first use,
 * applies the defaults and writes them out at once. Dispose writes the current values back and
 * saves, so changes made through the properties reach storage only when the object is disposed.
 */
#region Using directives

using System;

using ZENLARIX.Utils;
using ZENLARIX.LandXml;

#endregion

namespace Viewer
{
	public class GraphicalSetting : IDisposable
	{
		#region Properties

		private const string ROOT = "GraphSetting.";
		/// <summary>
		/// Storage keys. Only the presence of the scale key decides whether the other four are
		/// read, so all five are always written together.
		/// </summary>
		private const string SCALE = "GraphSetting.Scale";
		private const string CGPOINT = "GraphSetting.CgPoint";
		private const string PLANFEATURE = "GraphSetting.PlanFeature";
		private const string PARCEL = "GraphSetting.Parcel";
		private const string ALIGNMENT = "GraphSetting.Alignment";

		private bool m_ShowScale;
		private XmlDrawProperties m_GeomProp;
		private PanelDraw m_PanelDraw;

		public bool ShowScale
		{
			get
			{
				return m_ShowScale;
			}
			set
			{
				m_ShowScale = value;
			}
		}

		public XmlDrawProperties GeometryProperties
		{
			get
			{
				return m_GeomProp;
			}
			set
			{
				m_GeomProp = value;
			}
		}

		public PanelDraw PanelDraw
		{
			get
			{
				return m_PanelDraw;
			}
			set
			{
				m_PanelDraw = value;
			}
		}
		#endregion Properties

		#region Default
		/// <summary>
		/// Contains default values that can be used directly by simply
		/// mentioning them. E.g. GraphicalSetting.Default.ShowScale
		/// </summary>
		public struct Default
		{
			/// <summary>
			/// A static field rather than a constant, so a change at run time affects every later
			/// construction that finds no stored settings.
			/// </summary>
			public static bool ShowScale = true;
		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public GraphicalSetting()
		{
			m_GeomProp = new XmlDrawProperties();

			ApplicationStorage storage = ApplicationStorage.Instance();
			// When the scale key is absent, the defaults are applied and all five keys are saved
			// straight away, so the next construction takes the else branch.
			if (storage[SCALE] == null)
			{
				m_ShowScale = Default.ShowScale;
				m_GeomProp.XmlCgPoint.Visibility = DrawPropertyPoint.Default.Visibility;
				m_GeomProp.XmlPlanFeature.Visibility = DrawPropertySegment.Default.Visibility;
				m_GeomProp.XmlParcel.Visibility = DrawPropertySegment.Default.Visibility;
				m_GeomProp.XmlAlignment.Visibility = DrawPropertySegment.Default.Visibility;

				storage[SCALE] = m_ShowScale;
				storage[CGPOINT] = m_GeomProp.XmlCgPoint.Visibility;
				storage[PLANFEATURE] = m_GeomProp.XmlPlanFeature.Visibility;
				storage[PARCEL] = m_GeomProp.XmlParcel.Visibility;
				storage[ALIGNMENT] = m_GeomProp.XmlAlignment.Visibility;
				storage.Save();
			}
			else
			{
				// These are direct unboxing casts, so each stored value must be exactly of the
				// cast type. A missing or differently typed entry throws here.
				m_ShowScale = (bool)storage[SCALE];
				m_GeomProp.XmlCgPoint.Visibility = ( DrawPropertyPoint.VisibilityFlags )storage[CGPOINT];
				m_GeomProp.XmlPlanFeature.Visibility = ( DrawPropertySegment.VisibilityFlags )storage[PLANFEATURE];
				m_GeomProp.XmlParcel.Visibility = ( DrawPropertySegment.VisibilityFlags )storage[PARCEL];
				m_GeomProp.XmlAlignment.Visibility = ( DrawPropertySegment.VisibilityFlags )storage[ALIGNMENT];
			}
		}

		/// <summary>
		/// Writes the current scale and visibility flags back to storage and saves, then releases
		/// the draw properties. The drawing disposes its settings when it closes; the previews'
		/// own settings are never disposed, so they never write.
		/// </summary>
		public void Dispose()
		{
			ApplicationStorage storage = ApplicationStorage.Instance();
			storage[SCALE] = m_ShowScale;
			storage[CGPOINT] = m_GeomProp.XmlCgPoint.Visibility;
			storage[PLANFEATURE] = m_GeomProp.XmlPlanFeature.Visibility;
			storage[PARCEL] = m_GeomProp.XmlParcel.Visibility;
			storage[ALIGNMENT] = m_GeomProp.XmlAlignment.Visibility;
			storage.Save();

			if( m_GeomProp != null )
				m_GeomProp.Dispose();
		}
	}
}
