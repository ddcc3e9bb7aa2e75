using System;
using System.Drawing;
using ZENLARIX.Geometry;

namespace Editor
{
	public class PanelDraw
	{
		double m_RatioPix;
		public double RatioPix
		{
			get
			{
				return m_RatioPix;
			}
		}

		double m_RatioWorld;
		public double RatioWorld
		{
			get
			{
				return m_RatioWorld;
			}
		}

		bool m_IsAxisYFixed = false;
		public bool IsAxisYFixed
		{
			set
			{
				m_IsAxisYFixed = value;
			}
			get
			{
				return m_IsAxisYFixed;
			}

		}

		Rectangle			m_PanelPix;
		RectangleD			m_PanelWorld;

		AxisX				m_AxisX;
		AxisY				m_AxisY;


		public Rectangle PanelPix
		{
			get
			{
				return m_PanelPix;
			} 
		}
		public RectangleD PanelWorld
		{
			get
			{
				return m_PanelWorld;
			}
		}

		public AxisX AxisX
		{
			get
			{
				return m_AxisX;
			}
			set
			{
				m_AxisX = value;
			}
		}

		public AxisY AxisY
		{
			get
			{
				return m_AxisY;
			}
			set
			{
				m_AxisY = value;
			}
		}


		public PanelDraw() : this ( new Rectangle(0,0,0,0))
		{
		}

		public PanelDraw (Rectangle rect)
		{
			SetPanelPix(rect);
			m_AxisX = new AxisX(0,0, rect.Left, rect.Right);
			m_AxisY = new AxisY(0,0, rect.Top, rect.Bottom);

		}

		// ------------------- OPERATIONS -------------------------
		public void ResizePix(Rectangle rect)
		{
			// A panel without width or height (a minimized window) gives no ratio; the world
			// range is kept for the next real size.
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			SetPanelPix(rect);
			m_RatioPix = (double)rect.Width/(double)rect.Height;

			this.AxisX.MinPix = rect.Left;
			this.AxisX.MaxPix = rect.Right;
			this.AxisY.MinPix = rect.Top;
			this.AxisY.MaxPix = rect.Bottom;

			// Change the WOLRD COORDINATES

			// take the greatest WorlAxis (X or Y ) for calculate the coef
			double worldWidth = Math.Abs(this.AxisX.Max - this.AxisX.Min);
			double worldHeight = Math.Abs(this.AxisY.Max- this.AxisY.Min);
			// Only the world axis that is short of the pixel aspect is stretched, so the other one
			// keeps its full range and nothing is clipped.
			if ( worldWidth >  worldHeight*this.RatioPix)
			{
				double newWorldHeight = worldWidth/this.RatioPix;
				this.AxisY.Min -= (newWorldHeight - worldHeight)*0.5;
				this.AxisY.Max += (newWorldHeight - worldHeight)*0.5;
			}
			else
			{

				double newWorlWidth = worldHeight*this.RatioPix;
				this.AxisX.Min -= (newWorlWidth - worldWidth)*0.5;
				this.AxisX.Max += (newWorlWidth - worldWidth)*0.5;
			}

		}

		/// <summary>
		/// Loads the world rectangle into the axes, then pads the side that is short of the current
		/// pixel aspect, so the whole rectangle fits, except that a fixed Y axis is left unpadded
		/// (the plan view's negative height always takes that branch). RatioPix must already be
		/// set, by the constructor or ResizePix.
		/// </summary>
		public void ResizeWorld(RectangleD rect)
		{
			this.AxisX.Min = rect.Left;
			this.AxisX.Max = rect.Right;
			// World Y grows upward, so the rectangle's Bottom becomes the axis minimum and its Top
			// the maximum.
			this.AxisY.Min = rect.Bottom;
			this.AxisY.Max = rect.Top;

				if ( rect.Width > rect.Height*RatioPix)
				{
					if (!m_IsAxisYFixed)
					{
						double newYWorld = rect.Width/RatioPix;
						this.AxisY.Min -= (newYWorld - rect.Height)*0.5;
						this.AxisY.Max += (newYWorld - rect.Height)*0.5;
					}
				}
				else
				{
					double newWorlWidth = rect.Height*RatioPix;
					this.AxisX.Min -= (newWorlWidth - rect.Width)*0.5;
					this.AxisX.Max += (newWorlWidth - rect.Width)*0.5;
				}
			// Built from the padded axes, not from rect, so PanelWorld and RatioWorld reflect the
			// aspect correction.
			SetPanelWorld(new RectangleD(this.AxisX.Min, this.AxisX.Max, this.AxisY.Max, this.AxisY.Min));
		}


		// ----------------------- DRAW -------------------------
		public void Draw(Graphics g, GraphicalSetting setting)
		{
			if (m_AxisY != null)
				m_AxisY.Draw(g, setting);

			if (m_AxisX != null)
				m_AxisX.Draw(g, setting);
		}

		// ***************************** PRIVATE ***************************

		private void SetPanelWorld(RectangleD panelWorld)
		{
			m_PanelWorld = panelWorld;
			// A world rectangle of zero height gives an infinite or NaN ratio.
			m_RatioWorld = panelWorld.Width/panelWorld.Height;
		}
        
		private void SetPanelPix(Rectangle panelPix)
		{
			m_PanelPix = panelPix;
			m_RatioPix = (double)panelPix.Width/(double)panelPix.Height;
		}
	}
}
