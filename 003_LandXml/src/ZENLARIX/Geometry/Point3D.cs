using System;

namespace ZENLARIX.Geometry
{
	/// <summary>
	/// Point with X easting, Y northing and Z height.
	/// </summary>
	public class Point3D
	{
		#region Variables
		private double m_X;
		private double m_Y;
		private double m_Z;
		#endregion

		#region Constructors
		public Point3D(double x, double y)
		{
			m_X = x;
			m_Y = y;
		}
		#endregion

		#region Properties
		public double X
		{
			get { return m_X; }
			set { m_X = value; }
		}

		public double Y
		{
			get { return m_Y; }
			set { m_Y = value; }
		}

		public double Z
		{
			get { return m_Z; }
			set { m_Z = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Plan distance to the other point.
		/// </summary>
		public double Distance(Point3D other)
		{
			double dx = other.m_X - m_X;
			double dy = other.m_Y - m_Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
		#endregion
	}
}
