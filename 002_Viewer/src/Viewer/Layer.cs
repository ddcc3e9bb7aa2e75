/*
 * Groups LandXML geometries into a named, show/hide layer that paints itself and answers alignment
 * hit-tests. Draw hands each geometry the shared drawing properties; for a cross-section layer it
 * builds a separate property set with points and segments hidden. Both alignment lookups skip
 * cross-section layers entirely: one matches the alignment's segment start point against a pixel
 * window, the other projects a world point onto each alignment's segment and keeps the smallest
 * offset.
 */
using System;
using System.Drawing;
using ZENLARIX.LandXml;
using ZENLARIX.Controls;
using ZENLARIX.Utils;
using ZENLARIX.Geometry;

namespace Viewer
{
	public sealed class Layer : IObjectVisibleEnable
	{	
		private bool m_bIsVisible;
		private bool m_bIsEnable;
		private string m_sName;
		private XmlGeometryCollection m_GeometryCollection;
		private bool m_IsCrossSectionLayer;

		public bool IsVisible 
		{
			get{ return m_bIsVisible; }
			set{m_bIsVisible = value;}
		}
		public bool IsEnable 
		{
			get{ return m_bIsEnable; }
			set{m_bIsEnable = value;}
		}
		public string Name
		{
			get{ return m_sName; }
			set{ m_sName = value; }
		}
		public ZENLARIX.LandXml.XmlGeometryCollection GeometryCollection
		{
			get { return m_GeometryCollection; }
			set {m_GeometryCollection = value;}
		}
        public bool IsCrossSectionLayer
        {
            get{return m_IsCrossSectionLayer;}
            set{m_IsCrossSectionLayer = value;}
        }
		/// <summary>
		/// Unlike the named constructor, this leaves the layer hidden and disabled and assigns no
		/// geometry collection.
		/// </summary>
		public Layer()
		{
			m_sName = "None";
		}
		public Layer(string sName)
		{
			m_sName = sName;
			m_bIsVisible = true;
			m_bIsEnable = true;
		}
		public void Draw(Graphics g, GraphicalSetting setting)
		{
			Func.Performance(false,"");
			XmlDrawProperties geomProp;

			// The hidden flags are set on a new property object built from the settings, not on
			// setting.GeometryProperties itself. The compositing quality is set on the caller's
			// Graphics and is not restored afterwards.
			if (this.IsCrossSectionLayer)
			{
				geomProp = new XmlDrawProperties(setting.GeometryProperties);
				geomProp.XmlCgPoint.Visibility = DrawPropertyPoint.VisibilityFlags.Hide;
				geomProp.XmlCgPoint.Symbol = MakeIcons.Icons.NONE;
				geomProp.Segments.Visibility = DrawPropertySegment.VisibilityFlags.Hide;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
			}
			else
			{
				geomProp = setting.GeometryProperties;				
			}
			foreach(IXmlGeometry geom in m_GeometryCollection)
			{
				geom.Draw(g, geomProp);
			}
			Func.Performance(true,"Time to draw Layer " + this.Name);
		}
		/// <summary>
		/// Only each alignment segment's start point is tested, after conversion to pixels. A match
		/// needs MyMath.BetWeen to return 0 on both axes within a window from pix-5 to pix+5. For
		/// example, pixX = 100 gives 95..105. The first match in collection order is returned.
		/// </summary>
		public XmlAlignment GetAlignmentNearest(int pixX,int pixY ,TransformX xFunct,TransformY yFunct)
		{
			if (this.IsCrossSectionLayer)
				return null;
			XmlAlignment currAlign;
			ISegment seg;
			foreach(XmlGeometry geom in m_GeometryCollection)
			{
				currAlign = geom as XmlAlignment;
				if (currAlign != null)
				{
					seg = currAlign.GetGeometry() as ISegment;
					if (seg !=null && (MyMath.BetWeen((int)xFunct(seg.PointStart.X),pixX-5,pixX+5)== 0
						&& MyMath.BetWeen((int)yFunct(seg.PointStart.Y),pixY-5,pixY+5)== 0))
						return currAlign;
				}
			}
			return null;
		}
		/// <summary>
		/// offsetClosest stays double.MaxValue when nothing is found. The strict less-than keeps
		/// the earlier alignment when two report the same offset.
		/// </summary>
		public XmlAlignment GetAlignmentNearest(out double offsetClosest,double x,double y)
		{
			offsetClosest = double.MaxValue;
			XmlAlignment align = null;
			if (this.IsCrossSectionLayer)
				return align;
			Point3D projPt;
			Point3D pt = new Point3D(x,y);
			double sta,currOffset;
			XmlAlignment currAlign;
			ISegment seg;
			foreach(XmlGeometry geom in m_GeometryCollection)
			{
				currAlign = geom as XmlAlignment;
				if (currAlign != null)
				{
					seg = currAlign.GetGeometry() as ISegment;
					if (seg !=null)
					{
						seg.ProjectPoint(out projPt,out sta,out currOffset,pt);
						if (currOffset < offsetClosest)
						{
							offsetClosest = currOffset;
							align = currAlign;
						}
					}
				}
			}
			return align;
		}
		/// <summary>
		/// Returns the first geometry whose name is equal, or null.
		/// </summary>
		public XmlGeometry GetXmlGeometry(string name)
		{
			foreach(XmlGeometry geom in m_GeometryCollection)
				if (geom.Name == name)
					return geom;
			return null;
		}

	}
}
