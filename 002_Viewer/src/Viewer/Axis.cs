/*
 * Axis keeps a world range and a pixel range along one screen direction, plus the scale of world
 * units per pixel that links them. Subclasses turn that scale into coordinate mappings and
 * drawing. Callers that change the ranges must call ComputeScale again before mapping.
 */
using System.Drawing;
using System.Windows.Forms;

using ZENLARIX.LandXml;

namespace Viewer
{
	public abstract class Axis
	{
		internal double m_Max;
		internal double m_Min;

		internal float m_MaxPix;
		internal float m_MinPix;

		internal double m_Scale;

		internal bool m_IsReverse;

		public double Max { get { return m_Max; } set { m_Max = value; } }
		public double Min { get { return m_Min; } set { m_Min = value; } }
		public float MaxPix { get { return m_MaxPix; } set { m_MaxPix = value; } }
		public float MinPix { get { return m_MinPix; } set { m_MinPix = value; } }
		public double Scale { get { return m_Scale; } set { m_Scale = value; } }
		public bool IsReverse { get { return m_IsReverse; } set { m_IsReverse = value; } }

		public abstract void Draw(Graphics g, GraphicalSetting prop);
		public abstract double Screen2World(float screenValue);
		public abstract float World2Screen(double worldValue);

		public Axis()
		{
			IsReverse = false;
			// NaN marks the scale as unset, so both subclasses' mappings return NaN until
			// ComputeScale runs with a nonzero pixel span.
			m_Scale = double.NaN;
		}

		//---------------------------------------------------------
		public Axis(double minWorld, double maxWorld, float minPix, float maxPix)
		{
			IsReverse = false;
			Min = minWorld;
			Max = maxWorld;

			MinPix = minPix;
			MaxPix = maxPix;

			ComputeScale();
		}
		//---------------------------------------------------------
		public double ComputeScale()
		{
			// A zero pixel span keeps the last scale.
			if (m_MaxPix - m_MinPix != 0)
			{
				// World 0..100 over pixels 0..200 gives 0.5 world units per pixel.
				m_Scale = (m_Max - m_Min) / (m_MaxPix - m_MinPix);
			}
			return m_Scale;
		}
	}
}
