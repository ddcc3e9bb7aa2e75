using System;

namespace ZENLARIX.Geometry
{
	/// <summary>
	/// Circular plan element given by its start, its end and its bulge: tan(sweep / 4), positive
	/// for a counter-clockwise arc.
	/// </summary>
	public class CircularArc
	{
		#region Variables
		private Point3D m_PointStart;
		private Point3D m_PointEnd;
		private Point3D m_Center;
		private double m_Radius;
		private double m_Sweep;
		private double m_AngleStart;
		#endregion

		#region Constructors
		public CircularArc(Point3D pointStart, Point3D pointEnd, double bulge)
		{
			m_PointStart = pointStart;
			m_PointEnd = pointEnd;
			m_Sweep = 4 * Math.Atan(bulge);
			double chord = pointStart.Distance(pointEnd);
			double mx = (pointStart.X + pointEnd.X) / 2;
			double my = (pointStart.Y + pointEnd.Y) / 2;
			if (chord == 0 || m_Sweep == 0)
			{
				m_Center = new Point3D(mx, my);
				return;
			}
			// The centre lies on the chord's left normal, at (chord / 2) / tan(sweep / 2).
			double h = (chord / 2) / Math.Tan(m_Sweep / 2);
			double ux = (pointEnd.X - pointStart.X) / chord;
			double uy = (pointEnd.Y - pointStart.Y) / chord;
			m_Center = new Point3D(mx - uy * h, my + ux * h);
			m_Radius = m_Center.Distance(pointStart);
			m_AngleStart = Math.Atan2(pointStart.Y - m_Center.Y, pointStart.X - m_Center.X);
		}
		#endregion

		#region Properties
		public Point3D PointStart
		{
			get { return m_PointStart; }
		}

		public double Length
		{
			get { return m_Radius > 0 ? m_Radius * Math.Abs(m_Sweep) : m_PointStart.Distance(m_PointEnd); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Bulge of the arc from start to end around center, clockwise or counter-clockwise.
		/// </summary>
		public static double Bulge(Point3D pointStart, Point3D center, Point3D pointEnd, bool clockwise)
		{
			double a0 = Math.Atan2(pointStart.Y - center.Y, pointStart.X - center.X);
			double a1 = Math.Atan2(pointEnd.Y - center.Y, pointEnd.X - center.X);
			double sweep = clockwise ? a0 - a1 : a1 - a0;
			while (sweep <= 0)
				sweep += 2 * Math.PI;
			while (sweep > 2 * Math.PI)
				sweep -= 2 * Math.PI;
			return Math.Tan((clockwise ? -sweep : sweep) / 4);
		}

		/// <summary>
		/// Point at a distance along the arc, moved by offset at right angles (positive to the
		/// right of the direction of travel).
		/// </summary>
		public Point3D PointAt(double along, double offset)
		{
			if (m_Radius == 0)
				return new Line(m_PointStart, m_PointEnd).PointAt(along, offset);
			double sign = m_Sweep > 0 ? 1 : -1;
			double angle = m_AngleStart + sign * along / m_Radius;
			double r = m_Radius + sign * offset;
			return new Point3D(m_Center.X + r * Math.Cos(angle), m_Center.Y + r * Math.Sin(angle));
		}

		/// <summary>
		/// Nearest point of the arc to point, with its distance along the arc and to the point.
		/// </summary>
		public Point3D Project(Point3D point, out double along, out double distance)
		{
			if (m_Radius == 0)
				return new Line(m_PointStart, m_PointEnd).Project(point, out along, out distance);
			double sign = m_Sweep > 0 ? 1 : -1;
			double angle = sign * (Math.Atan2(point.Y - m_Center.Y, point.X - m_Center.X) - m_AngleStart);
			while (angle < 0)
				angle += 2 * Math.PI;
			while (angle >= 2 * Math.PI)
				angle -= 2 * Math.PI;
			double sweep = Math.Abs(m_Sweep);
			if (angle > sweep)
			{
				// Outside the arc: the nearer end point.
				angle = (angle - sweep < 2 * Math.PI - angle) ? sweep : 0;
			}
			along = angle * m_Radius;
			Point3D projected = PointAt(along, 0);
			distance = projected.Distance(point);
			return projected;
		}
		#endregion
	}
}
