/*
 * AxisY maps vertical world coordinates to pixels, where pixel values grow downward while world
 * values grow upward. World Max lands on MinPix and world Min on MaxPix. Draw only refreshes the
 * scale and paints nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Viewer
{
	public sealed class AxisY : Axis
	{
		//constructors
		public AxisY() { }
		//---------------------------------------------------------
		public AxisY(double minWorld, double maxWorld, float minPix, float maxPix)
			: base(minWorld, maxWorld, minPix, maxPix)
		{
		}
		//---------------------------------------------------------
		public override void Draw(Graphics g, GraphicalSetting prop)
		{
			ComputeScale();
		}
		//---------------------------------------------------------
		public override double Screen2World(float screenValue)
		{
			if (!double.IsNaN(m_Scale))
			{
				if (IsReverse == false)
				{
					// Measured up from the bottom pixel. For example, MaxPix 400, Min 0 and scale
					// 2 send pixel 390 to 20.
					return m_Min + (m_MaxPix - screenValue) * m_Scale;
				}
				else
					return double.NaN;
			}
			else
				return double.NaN;
		}
		//---------------------------------------------------------
		public override float World2Screen(double worldValue)
		{
			if (!double.IsNaN(m_Scale))
			{
				if (IsReverse == false)
				{
					// Measured down from the top, so world Max gives MinPix and world Min gives
					// MaxPix.
					float resultMaxPix = m_MinPix + (float)((m_Max - worldValue) / m_Scale);
					if (Math.Abs(resultMaxPix) > 1e8)
						return Math.Sign(resultMaxPix) * 1e8f;
					return resultMaxPix;
				}
				else
					return float.NaN;
			}
			else
				return float.NaN;
		}
	}
}
