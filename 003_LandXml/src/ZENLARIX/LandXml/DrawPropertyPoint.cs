/*
 * Holds a point's label flags and symbol. New instances copy the values of the static Default
 * fields, so changing a Default affects only instances created afterwards.
 */
using System;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// How points are drawn: which labels and which symbol.
	/// </summary>
	public class DrawPropertyPoint
	{
		#region Types
		/// <summary>
		/// The flags combine: ShowName | ShowHeight is 5. Hide is 0, meaning no label.
		/// </summary>
		[Flags]
		public enum VisibilityFlags
		{
			Hide = 0,
			ShowName = 1,
			ShowCode = 2,
			ShowHeight = 4,
			ShowDescription = 8
		}

		/// <summary>
		/// Default values, e.g. DrawPropertyPoint.Default.Visibility.
		/// </summary>
		public struct Default
		{
			/// <summary>
			/// These fields are static and writable, and they are read only when an instance is
			/// constructed.
			/// </summary>
			public static VisibilityFlags Visibility = VisibilityFlags.ShowName;
			public static MakeIcons.Icons Symbol = MakeIcons.Icons.CROSS;
		}
		#endregion

		#region Variables
		private VisibilityFlags m_Visibility;
		private MakeIcons.Icons m_Symbol;
		#endregion

		#region Properties
		public VisibilityFlags Visibility
		{
			get { return m_Visibility; }
			set { m_Visibility = value; }
		}

		public MakeIcons.Icons Symbol
		{
			get { return m_Symbol; }
			set { m_Symbol = value; }
		}
		#endregion

		public DrawPropertyPoint()
		{
			m_Visibility = Default.Visibility;
			m_Symbol = Default.Symbol;
		}

		/// <summary>
		/// Copies both values from the other instance.
		/// </summary>
		internal DrawPropertyPoint(DrawPropertyPoint other)
		{
			m_Visibility = other.m_Visibility;
			m_Symbol = other.m_Symbol;
		}
	}
}
