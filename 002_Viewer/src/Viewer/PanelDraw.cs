/*
 * PanelDraw ties the drawing panel's pixel rectangle to the world rectangle it shows, through one
 * X axis and one Y axis. ResizePix and ResizeWorld widen whichever world span falls short, so the
 * world aspect matches the pixel aspect and nothing is stretched. Both change axis ranges without
 * recomputing scales. The scales catch up when Draw runs each axis.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Viewer
{
	/// <summary>
	/// Summary description for PanelDraw.
	/// </summary>
	public class PanelDraw
	{
		//=========================================================
		private double			m_RatioPix;
		private double			m_RatioWorld;
		private Rectangle		m_PanelPix;
		private ZENLARIX.Geometry.RectangleD		m_PanelWorld;
		private AxisX			m_AxisX;
		private AxisY			m_AxisY;
		//=========================================================
		public double RatioPix
		{
			get { return m_RatioPix; }
		}
		//---------------------------------------------------------
		public double RatioWorld
		{
			get { return m_RatioWorld; }
		}
		//---------------------------------------------------------
		public Rectangle PanelPix
		{
			get { return m_PanelPix; }
		}
		//---------------------------------------------------------
		public ZENLARIX.Geometry.RectangleD PanelWorld
		{
			get { return m_PanelWorld; }
		}
		//---------------------------------------------------------
		public AxisX AxisX
		{
			get { return m_AxisX; }
			set { m_AxisX = value; }
		}
		//---------------------------------------------------------
		public AxisY AxisY
		{
			get { return m_AxisY; }
			set { m_AxisY = value; }
		}
		//=========================================================
		public PanelDraw() : this(new Rectangle(0, 0, 0, 0))
		{
		}
		//---------------------------------------------------------
		public PanelDraw(Rectangle rect)
		{
			SetPanelPix(rect);

			// The axes start with a zero world span and so a scale of 0, until ResizeWorld sets
			// real ranges.
			m_AxisX = new AxisX(0, 0, rect.Left, rect.Right);
			m_AxisY = new AxisY(0, 0, rect.Top, rect.Bottom);
		}
		//---------------------------------------------------------
		public void ResizePix(Rectangle rect)
		{
			// A panel without width or height (a minimized window) gives no ratio; the world
			// range is kept for the next real size.
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			SetPanelPix(rect);

			//update Min Pix values
			this.AxisX.MinPix = rect.Left;
			this.AxisX.MaxPix = rect.Right;
			this.AxisY.MinPix = rect.Top;
			this.AxisY.MaxPix = rect.Bottom;

			//update axis min max
			double xDiff = Math.Abs(this.AxisX.Max - this.AxisX.Min);
			double yDiff = Math.Abs(this.AxisY.Max - this.AxisY.Min);
			if (xDiff > yDiff * RatioPix)
			{
				// Keeps the world aspect equal to the pixel aspect by widening the world span that
				// is short of it evenly on both sides, e.g. x span 100 with a 2:1 panel gives a y
				// span of 50.
				double yDiffAux = xDiff / RatioPix;
				this.AxisY.Min -= (yDiffAux - yDiff) * 0.5;
				this.AxisY.Max += (yDiffAux - yDiff) * 0.5;
			}
			else
			{
				// A taller panel widens the x span instead. For example, y span 100 on a 2:1 panel
				// gives an x span of 200, 50 added on each side.
				double xDiffAux = yDiff * RatioPix;
				this.AxisX.Min -= (xDiffAux - xDiff) * 0.5;
				this.AxisX.Max += (xDiffAux - xDiff) * 0.5;
			}
		}
		//---------------------------------------------------------
		public void ResizeWorld(ZENLARIX.Geometry.RectangleD rect)
		{
			this.AxisX.Min = rect.Left;
			this.AxisX.Max = rect.Right;
			// World y grows upward, so the bottom edge becomes the axis minimum.
			this.AxisY.Min = rect.Bottom;
			this.AxisY.Max = rect.Top;
			// Same fitting as ResizePix, centred on the requested rectangle. For example, 300×100
			// on a 2:1 panel becomes 300×150, extending y by 25 each way.
			if (rect.Width > rect.Height * RatioPix)
			{
				double newHeight = rect.Width / RatioPix;
				this.AxisY.Min -= (newHeight - rect.Height) * 0.5;
				this.AxisY.Max += (newHeight - rect.Height) * 0.5;
			}
			else
			{
				double newWidth = rect.Height * RatioPix;
				this.AxisX.Min -= (newWidth - rect.Width) * 0.5;
				this.AxisX.Max += (newWidth - rect.Width) * 0.5;
			}
			
			// The arguments follow the order left, right, top, bottom, as built from the axes.
			SetPanelWorld(new ZENLARIX.Geometry.RectangleD(this.AxisX.Min, this.AxisX.Max, this.AxisY.Max, this.AxisY.Min));
		}
		//---------------------------------------------------------
		public void Draw(Graphics g, GraphicalSetting prop)
		{
			// The Y axis only refreshes its scale. The X axis also paints the scale bar.
			if (m_AxisY != null) m_AxisY.Draw(g, prop);
			if (m_AxisX != null) m_AxisX.Draw(g, prop);
		}
		private void SetPanelWorld(ZENLARIX.Geometry.RectangleD panelWorld)
		{
			m_PanelWorld = panelWorld;
			m_RatioWorld = panelWorld.Width / panelWorld.Height;
		}
		private void SetPanelPix(Rectangle panelPix)
		{
			m_PanelPix = panelPix;
			m_RatioPix = (double)panelPix.Width / (double)panelPix.Height;
		}
	}
}
