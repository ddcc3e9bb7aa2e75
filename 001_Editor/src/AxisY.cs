/*
 * Vertical axis on which world values grow upward while pixels grow downward, so Screen2World
 * measures from MaxPix and World2Screen from Max. Draw recomputes the scale and then draws a
 * vertical line at world offset 0 from MinPix to MaxPix, using the transform and pen in
 * setting.GeometryProperties.
 */
using System;
using System.Drawing;

namespace Editor
{

    public class AxisY : Axis
    {

        public AxisY()
            : base()
        {
        }

        public AxisY(double minWorld, double maxWorld, float minPix, float maxPix)
            : base(minWorld, maxWorld, minPix, maxPix)
        {
        }

        public override void Draw(Graphics g, GraphicalSetting setting)
        {
            ComputeScale();
			// draw the middle line
			float xPix = setting.GeometryProperties.TransformX(0);
            g.DrawLine(setting.GeometryProperties.Pen, xPix,MinPix,xPix, MaxPix);
        }

        /* computes Height coordinate related to the screen coordinate. */
        public override double Screen2World(float screenValue)
        {
            if (!double.IsNaN(m_Scale))
            {
                if (!IsReverse)
                {
                    // Example: Min 0, MaxPix 500, Scale 0.1, so pixel 500 gives 0 and pixel 0
                    // gives 50.
                    return (m_Min + (m_MaxPix - screenValue) * m_Scale);
                }
                return Double.NaN;
            }
            return Double.NaN;
        }

        /* computes Screen coordinate related to the Geometry coordinate. */
        public override float World2Screen(double worldValue)
        {
            if (!double.IsNaN(m_Scale))
            {
                if (!IsReverse)
                {
                    // Example: Max 50, MinPix 0, Scale 0.1, so world 50 gives pixel 0. This
                    // inverts Screen2World only when world span equals pixel span times Scale, as
                    // ComputeScale ensures.
                    return m_MinPix + (float)((m_Max - worldValue) / m_Scale);
                }
                return Single.NaN;
            }
            return Single.NaN;
        }

    }
}
