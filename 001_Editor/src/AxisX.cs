/*
 * Horizontal axis whose world value grows left to right from MinPix. Screen2World and World2Screen
 * are inverse linear maps through Scale, and both return NaN while Scale is NaN or IsReverse is
 * set. Draw recomputes the scale from the current bounds first.
 */
using System.Drawing;
using System;

namespace Editor
{
    public class AxisX : Axis
    {
		const int ScaleLeft = 10;
		const int iScaleBottom = 20;
		const int ScaleHeight = 3;

	    public AxisX()
        {
        }

        public AxisX(double minWorld, double maxWorld, float minPix, float maxPix)
            : base(minWorld, maxWorld, minPix, maxPix)
        {
        }

        public override void Draw(Graphics g, GraphicalSetting setting)
        {
            ComputeScale();

            if (setting.ShowScale  && m_Scale == 0)
			{
			}
         }

                /* computes the world coordinate value related to the Screenvalue. */
        public override double Screen2World(float screenValue)
        {
            if (!Double.IsNaN(m_Scale))
            {
                if (!IsReverse)
                {
                    // Example: Min 0, MinPix 0, Scale 0.1, so pixel 250 maps to world 25.
                    return m_Min + (screenValue - m_MinPix) * m_Scale;
                }
                return Double.NaN;
            }
            return Double.NaN;
        }

        /*computes the Screen coordinate related to the world coordinate value. */
        public override float World2Screen(double worldValue)
        {
            if (!Double.IsNaN(m_Scale))
            {
                if (!IsReverse)
                {
                    // With the same values, world 25 gives pixel 250.
                    return m_MinPix + (float)((worldValue - m_Min) / m_Scale);
                }
                return Single.NaN;
            }
            return Single.NaN;
        }
    }
}
