using System;

namespace ZENLARIX.Geometry
{
	/// <summary>
	/// Rectangle in world coordinates. Height is Top - Bottom and keeps its sign, so a rectangle
	/// whose rows run downward has a negative height. The empty rectangle is the inverted one, the
	/// identity of the union.
	/// </summary>
	public struct RectangleD
	{
		#region Variables
		private double m_Left;
		private double m_Right;
		private double m_Top;
		private double m_Bottom;
		#endregion

		#region Constructors
		public RectangleD(double left, double right, double top, double bottom)
		{
			m_Left = left;
			m_Right = right;
			m_Top = top;
			m_Bottom = bottom;
		}

		public RectangleD(RectangleD other)
			: this(other.m_Left, other.m_Right, other.m_Top, other.m_Bottom)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Left at the maximum and right at the minimum, so the first union takes the other side.
		/// </summary>
		public static RectangleD Empty
		{
			get { return new RectangleD(double.MaxValue, double.MinValue, double.MinValue, double.MaxValue); }
		}

		public bool IsEmpty
		{
			get { return m_Left == double.MaxValue && m_Right == double.MinValue && m_Top == double.MinValue && m_Bottom == double.MaxValue; }
		}

		public double Left
		{
			get { return m_Left; }
			set { m_Left = value; }
		}

		public double Right
		{
			get { return m_Right; }
			set { m_Right = value; }
		}

		public double Top
		{
			get { return m_Top; }
			set { m_Top = value; }
		}

		public double Bottom
		{
			get { return m_Bottom; }
			set { m_Bottom = value; }
		}

		public double Width
		{
			get { return m_Right - m_Left; }
		}

		public double Height
		{
			get { return m_Top - m_Bottom; }
		}
		#endregion

		#region Operators
		/// <summary>
		/// Union of the two rectangles.
		/// </summary>
		public static RectangleD operator +(RectangleD a, RectangleD b)
		{
			return new RectangleD(Math.Min(a.m_Left, b.m_Left), Math.Max(a.m_Right, b.m_Right),
				Math.Max(a.m_Top, b.m_Top), Math.Min(a.m_Bottom, b.m_Bottom));
		}
		#endregion
	}
}
