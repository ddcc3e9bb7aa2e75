/*
 * Maps a one-dimensional world range onto a pixel range for drawing. Subclasses supply the drawing
 * and the direction of the mapping. The base stores both ranges and a scale in world units per
 * pixel, which ComputeScale derives from them. Subclasses read the internal fields directly when
 * converting. The setters only store values, so ComputeScale must run after bounds change and
 * before converting.
 */
using System;
using System.Drawing;

namespace Editor
{
    public abstract class Axis
    {
        internal double m_Max;
        internal double m_Min;
        internal float m_MaxPix;
        internal float m_MinPix;
        /// <summary>
        /// World units per pixel; NaN after the protected constructor until ComputeScale sees
        /// distinct pixel bounds.
        /// </summary>
        internal double m_Scale;
        /// <summary>
        /// While true, both subclasses return NaN from every conversion.
        /// </summary>
        internal bool m_IsReverse;

        public abstract void Draw(Graphics g, GraphicalSetting setting);

        public abstract double Screen2World(float screenValue);

        public abstract float World2Screen(double worldValue);

        /// <summary>
        /// These setters store the value only and never recompute Scale.
        /// </summary>
        public double Max
        {
            get
            {
                return m_Max;
            }
            set
            {
                m_Max = value;
            }
        }

        public double Min
        {
            get
            {
                return m_Min;
            }
            set
            {
                m_Min = value;
            }
        }

        public float MaxPix
        {
            get
            {
                return m_MaxPix;
            }
            set
            {
                m_MaxPix = value;
            }
        }
        public float MinPix
        {
            get
            {
                return m_MinPix;
            }
            set
            {
                m_MinPix = value;
            }
        }

        /// <summary>
        /// A value written here is used until the next ComputeScale with distinct pixel bounds
        /// replaces it.
        /// </summary>
        public double Scale
        {
            get
            {
                return m_Scale;
            }
            set
            {
                m_Scale = value;
            }
        }

        public bool IsReverse
        {
            get
            {
                return m_IsReverse;
            }
            set
            {
                m_IsReverse = value;
            }
        }


        /// <summary>
        /// Bounds stay at zero and scale at NaN, so conversions yield NaN until bounds are set and
        /// ComputeScale runs.
        /// </summary>
        protected Axis()
        {
            IsReverse = false;
            m_Scale = double.NaN;
        }

        /// <summary>
        /// This constructor does not set NaN first, so equal pixel bounds leave Scale at 0 rather
        /// than NaN.
        /// </summary>
        public Axis(double minWorld, double maxWorld, float minPix, float maxPix)
        {
            IsReverse = false;

            Min = minWorld;
            Max = maxWorld;
            MinPix = minPix;
            MaxPix = maxPix;

            ComputeScale();

        }



        /// <summary>
        /// Scale = world span / pixel span; for example 0..50 world over 0..500 pixels gives 0.1.
        /// Equal pixel bounds keep the last scale.
        /// </summary>
        public double ComputeScale()
        {
            // A reversed pixel span gives a negative scale: 0..50 world over 500..0 pixels gives
            // -0.1.
            if (m_MaxPix - m_MinPix != 0)
            {
                m_Scale = (m_Max - m_Min) / (m_MaxPix - m_MinPix);
            }

            System.Console.WriteLine("Scale {0}", m_Scale);
                

            return m_Scale;
		}
	}


}
