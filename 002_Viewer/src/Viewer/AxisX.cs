/*
 * AxisX maps horizontal world coordinates to pixels and back, with pixels growing in the same
 * direction as world values. Draw refreshes the scale first and then, when the setting asks for
 * it, paints a four-segment scale bar near the bottom-left of the panel. The bar is labelled with
 * a rounded length and the linear unit of the first loaded job.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Viewer
{
	public sealed class AxisX : Axis
	{
		private const int ScaleLeft		= 10;
		private const int ScaleHeight	= 3;
		private const int iScaleBottom = 20;
		//constructors
		public AxisX() { }
		//---------------------------------------------------------
		public AxisX(double minWorld, double maxWorld, float minPix, float maxPix)
			: base(minWorld, maxWorld, minPix, maxPix)
		{
		}
		//---------------------------------------------------------
		public override void Draw(Graphics g, GraphicalSetting setting)
		{
			// Refreshes the scale from the current ranges, since PanelDraw changes them without
			// doing so.
			ComputeScale();

			if (setting == null) return;
			if (setting.ShowScale == true)
			{
				if (m_Scale == 0) return;
				// The bar starts at a fifth of the pixel span. Its world length is rounded, to
				// whole units when it is 1 or more and to three decimals below that, and the pixel
				// length is then recomputed. For example, a 500-pixel span at scale 0.123 gives
				// 100 px = 12.3, which rounds to 12, so the bar becomes 97 px.
				int iMaxPix10 = (int)(m_MaxPix - m_MinPix) / 5;
				float maxPix10Metric = (float)(iMaxPix10 * m_Scale);
				if (maxPix10Metric >= 1.0f)
					maxPix10Metric = (float) Math.Round(maxPix10Metric, 0);
				else
					maxPix10Metric = (float)Math.Round(maxPix10Metric, 3);
				iMaxPix10 = (int)(maxPix10Metric / m_Scale);
				// Continuing the example, 97 px gives segments 24 px wide, and the label starts 32
				// px in.
				int iMaxPix10Quarter = iMaxPix10 / 4;
				int iWidthText = iMaxPix10 / 3;

				// The bar sits iScaleBottom pixels above the bottom of the panel.
				float iScaleTop = setting.PanelDraw.PanelPix.Height - iScaleBottom;

				using (Pen pen = new Pen(Brushes.Black, 1))
				{
					// Segments alternate, outlined then filled, from left to right.
					g.DrawRectangle(pen, ScaleLeft, iScaleTop, iMaxPix10Quarter, ScaleHeight);
					g.DrawRectangle(pen, ScaleLeft + 2 * iMaxPix10Quarter, iScaleTop, iMaxPix10Quarter, ScaleHeight);

					float xTop = ScaleLeft + iMaxPix10Quarter;
					float yTop = iScaleTop;

					g.FillRectangle(Brushes.Black, xTop, yTop, iMaxPix10Quarter, ScaleHeight + 1);

					xTop = ScaleLeft + 3 * iMaxPix10Quarter;
					g.FillRectangle(Brushes.Black, xTop, yTop, iMaxPix10Quarter, ScaleHeight + 1);
				}

				using (Font Arial8 = new Font("Arial", 8))
				{
					string units = string.Empty;
					// With no jobs loaded, the label carries no unit. Any unit not listed falls
					// back to metres.
					if (MainDialog.Model.JobCollection.Count > 0)
					{
						switch (MainDialog.Model.JobCollection[0].Units)
						{
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.FTUS:
								units = "ft";
								break;
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.FTINTL:
								units = "ft";
								break;
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.INCH:
								units = "in";
								break;
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.METER:
								units = "m";
								break;
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.MILLIMETER:
								units = "mm";
								break;
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.CENTIMETER:
								units = "cm";
								break;
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.DECIMETER:
								units = "dm";
								break;
							case ZENLARIX.LandXml.XmlUnits.LinearUnit.KILOMETER:
								units = "km";
								break;
							default:
								units = "m";
								break;
						}
					}
					g.DrawString(string.Format("{0:#0.00} {1}", maxPix10Metric, units), Arial8, 
						Brushes.Black, ScaleLeft + iWidthText, iScaleTop - ScaleHeight - 10);
				}
			}
		}

		public override double Screen2World(float screenValue)
		{
			if (!double.IsNaN(m_Scale))
			{
				if (IsReverse == false)
				{
					// Pixel MinPix maps to world Min. For example, Min 1000, MinPix 0 and scale
					// 0.5 send pixel 40 to 1020.
					return m_Min + (screenValue - m_MinPix) * m_Scale;
				}
				else
					return double.NaN;
			}
			else
				return double.NaN;
		}

		public override float World2Screen(double worldValue)
		{
			if (!double.IsNaN(m_Scale))
			{
				// The reversed direction has no mapping, so it yields NaN.
				if (IsReverse == false)
				{
					float resultMinPix = m_MinPix + (float)((worldValue - m_Min) / m_Scale);
					// Far-off points are held to ±1e8 pixels instead of running toward float
					// infinity.
					if (Math.Abs(resultMinPix) > 1e8)
						return Math.Sign(resultMinPix) * 1e8f;
					return resultMinPix;
				}
				else
					return float.NaN;
			}
			else
				return float.NaN;
		}
	}
}
