/*
 * Holds layers in insertion order, with names serving as keys. Add returns an existing layer of
 * the same name instead of duplicating it, and Delete removes only the first match. Draw and the
 * lookups consider only visible layers. Draw paints them in list order, so later layers are
 * painted after earlier ones.
 */
namespace Viewer
{
	using System.Windows.Forms;
	using System.Drawing;
	using System.Collections;
	using ZENLARIX.LandXml;
	using ZENLARIX.Geometry;

	public class LayerCollection : CollectionBase
	{
		public Layer this[int nId]
		{
			get { return (Layer)List[nId]; }
		}

		/// <summary>
		/// Linear search that returns the first layer with the name, or null.
		/// </summary>
		public Layer this[string sName]
		{
			get
			{
				foreach(Layer layer in List)
				{
					if (layer.Name == sName)
						return layer;					
				}
				return null;
			}
		}

		public LayerCollection()
		{
		}

		/// <summary>
		/// A new layer starts visible and enabled, with an empty geometry collection.
		/// </summary>
		public Layer Add(string sLayerName)
		{
			foreach(Layer layer in List)
			{
				if (layer.Name == sLayerName)
					return layer;
			}

			Layer InsertLayer = new Layer(sLayerName);
			InsertLayer.GeometryCollection = new XmlGeometryCollection();
			List.Add(InsertLayer);
			return InsertLayer;
		}

		public void Delete(string sLayerName)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if (((Layer)List[i]).Name == sLayerName)
				{
					List.RemoveAt(i);
					break;	
				}
			}			
		}

		public void Draw(Graphics g,GraphicalSetting prop)
		{
			foreach(Layer layer in List)
			{
				if (layer.IsVisible)
					layer.Draw(g,prop);
			}
		}

		/// <summary>
		/// align is not reset for hidden layers, so it repeats the previous hit, which finalAlign
		/// already holds. The net effect is that the last visible layer with a hit wins.
		/// </summary>
		public XmlAlignment GetAlignmentNearest(int pixX,int pixY ,TransformX xFunct,TransformY yFunct)
		{
			XmlAlignment align = null;
			XmlAlignment finalAlign = null;
			foreach(Layer layer in List)
			{
				if (layer.IsVisible)
					align = layer.GetAlignmentNearest(pixX,pixY,xFunct,yFunct);

				if (align != null)
					finalAlign = align;
			}
			return finalAlign;
		}
		/// <summary>
		/// Picks the smallest offset across all visible layers. On equal offsets the earlier layer
		/// is kept because the comparison is strict.
		/// </summary>
		public XmlAlignment GetAlignmentNearest(double x,double y)
		{
			XmlAlignment align = null;
			XmlAlignment finalAlign = null;
			double currOffset, minOffset;
			currOffset = minOffset = double.MaxValue;
			foreach(Layer layer in List)
			{
				if (layer.IsVisible)
				{
					align = layer.GetAlignmentNearest(out currOffset,x,y);
					if (align != null && currOffset < minOffset)
					{
						finalAlign = align;
						minOffset = currOffset;
					}
				}
			}
			return finalAlign;
		}

		/// <summary>
		/// Searches only visible layers and returns the first one holding a geometry with that
		/// name.
		/// </summary>
		public Layer GetLayerWithElement(string name)
		{
            foreach(Layer layer in List)
				if (layer.IsVisible)
					foreach(XmlGeometry geom in layer.GeometryCollection)
						if (geom.Name == name)
							return layer;
			return null;
		}
		public void ToLandXml()
		{
			
		}
		
	}
}
