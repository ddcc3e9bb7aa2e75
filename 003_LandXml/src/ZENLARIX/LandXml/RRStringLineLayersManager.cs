using System;
using System.Collections;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Reads and changes the "RR Stringline Layers" feature: one nested feature per layer, the
	/// layer's name in its code, with the properties StrLns, Centreline, Disabled and
	/// DisabledStrLns. Enumerating the manager moves its current layer, which the argument-less
	/// methods answer for.
	/// </summary>
	public class RRStringLineLayersManager
	{
		#region Variables
		private XmlFeature m_Feature;
		private XmlFeature m_Current;
		#endregion

		public RRStringLineLayersManager(XmlFeature layersFeature)
		{
			m_Feature = layersFeature;
		}

		#region Current layer
		public IEnumerator GetEnumerator()
		{
			foreach (XmlFeature layer in m_Feature.XmlFeatureCollection)
			{
				m_Current = layer;
				yield return layer;
			}
		}

		public string GetLayerName()
		{
			return m_Current.Code;
		}

		public IEnumerable GetStringLinesNames()
		{
			return GetNames(m_Current, "StrLns");
		}

		public IEnumerable GetStringLinesDisabled()
		{
			return GetNames(m_Current, "DisabledStrLns");
		}

		public bool IsDisabled()
		{
			XmlProperty property = XmlUtils.SearchProperty(m_Current.XmlPropertyCollection, "Disabled");
			return property != null && string.Compare(property.Value, "true", StringComparison.OrdinalIgnoreCase) == 0;
		}
		#endregion

		#region Changes
		/// <summary>
		/// The layer feature of this name; an empty one is added when there is none.
		/// </summary>
		public XmlFeature GetLayer(string layerName)
		{
			XmlFeature layer = FindLayer(layerName);
			if (layer == null)
			{
				layer = new XmlFeature(layerName);
				m_Feature.AddFeature(layer);
			}
			return layer;
		}

		public void SetDisabled(XmlFeature layer, bool value)
		{
			layer.AddProperty(new XmlProperty("Disabled", value ? "true" : "false"));
		}

		/// <summary>
		/// Moves the name from one layer's StrLns to the other's (the target through GetLayer).
		/// </summary>
		public void MoveStringLine(string stringLineName, string fromLayerName, string toLayerName)
		{
			XmlFeature from = FindLayer(fromLayerName);
			if (from != null)
			{
				ArrayList names = GetNames(from, "StrLns");
				names.Remove(stringLineName);
				from.AddProperty(new XmlProperty("StrLns", string.Join(",", (string[])names.ToArray(typeof(string)))));
			}
			XmlFeature to = GetLayer(toLayerName);
			ArrayList toNames = GetNames(to, "StrLns");
			if (!toNames.Contains(stringLineName))
				toNames.Add(stringLineName);
			to.AddProperty(new XmlProperty("StrLns", string.Join(",", (string[])toNames.ToArray(typeof(string)))));
		}
		#endregion

		/// <summary>
		/// The layer feature of this name, or null.
		/// </summary>
		private XmlFeature FindLayer(string layerName)
		{
			foreach (XmlFeature layer in m_Feature.XmlFeatureCollection)
			{
				if (layer.Code == layerName)
					return layer;
			}
			return null;
		}

		private static ArrayList GetNames(XmlFeature layer, string label)
		{
			XmlProperty property = XmlUtils.SearchProperty(layer.XmlPropertyCollection, label);
			return new ArrayList(XmlUtils.Split(property == null ? null : property.Value, ','));
		}
	}
}
