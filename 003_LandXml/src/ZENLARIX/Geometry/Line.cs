using System;

namespace ZENLARIX.Geometry
{
	/// <summary>
	/// Straight plan element from PointStart to PointEnd.
	/// </summary>
	public class Line
	{
		#region Variables
		private Point3D m_PointStart;
		private Point3D m_PointEnd;
		#endregion

		#region Constructors
		public Line(Point3D pointStart, Point3D pointEnd)
		{
			m_PointStart = pointStart;
			m_PointEnd = pointEnd;
		}
		#endregion

		#region Properties
		public Point3D PointStart
		{
			get { return m_PointStart; }
			set { m_PointStart = value; }
		}

		public Point3D PointEnd
		{
			get { return m_PointEnd; }
			set { m_PointEnd = value; }
		}

		public double Length
		{
			get { return m_PointStart.Distance(m_PointEnd); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Point at a distance along the line, moved by offset at right angles (positive to the
		/// right of the direction of travel).
		/// </summary>
		public Point3D PointAt(double along, double offset)
		{
			double length = Length;
			double ux = 1, uy = 0;
			if (length > 0)
			{
				ux = (m_PointEnd.X - m_PointStart.X) / length;
				uy = (m_PointEnd.Y - m_PointStart.Y) / length;
			}
			return new Point3D(m_PointStart.X + ux * along + uy * offset, m_PointStart.Y + uy * along - ux * offset);
		}

		/// <summary>
		/// Nearest point of the line to point, with its distance along the line and to the point.
		/// </summary>
		public Point3D Project(Point3D point, out double along, out double distance)
		{
			double length = Length;
			along = 0;
			if (length > 0)
			{
				along = ((point.X - m_PointStart.X) * (m_PointEnd.X - m_PointStart.X) +
					(point.Y - m_PointStart.Y) * (m_PointEnd.Y - m_PointStart.Y)) / length;
				along = Math.Max(0, Math.Min(length, along));
			}
			Point3D projected = PointAt(along, 0);
			distance = projected.Distance(point);
			return projected;
		}
		#endregion
	}
}
