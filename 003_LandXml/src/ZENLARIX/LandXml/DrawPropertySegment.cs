/*
 * Holds the label flags and start symbol for segments. Defaults are copied from the static Default
 * fields at construction, and Has tests the flags.
 */
using System;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// How lines, alignments, plan features and parcels are drawn: which labels and which start
	/// symbol.
	/// </summary>
	public class DrawPropertySegment
	{
		#region Types
		/// <summary>
		/// The flags combine, so ShowName | ShowChainageText is 5.
		/// </summary>
		[Flags]
		public enum VisibilityFlags
		{
			Hide = 0,
			ShowName = 1,
			ShowSymbolStart = 2,
			ShowChainageText = 4
		}

		/// <summary>
		/// Default values, e.g. DrawPropertySegment.Default.Visibility.
		/// </summary>
		public struct Default
		{
			/// <summary>
			/// The default value is 3: the name and the start symbol, without chainage text.
			/// </summary>
			public static VisibilityFlags Visibility = VisibilityFlags.ShowName | VisibilityFlags.ShowSymbolStart;
			public static MakeIcons.Icons SymbolStart = MakeIcons.Icons.CIRCLE;
		}
		#endregion

		#region Variables
		private VisibilityFlags m_Visibility;
		private MakeIcons.Icons m_SymbolStart;
		#endregion

		#region Properties
		public VisibilityFlags Visibility
		{
			get { return m_Visibility; }
			set { m_Visibility = value; }
		}

		public MakeIcons.Icons SymbolStart
		{
			get { return m_SymbolStart; }
			set { m_SymbolStart = value; }
		}
		#endregion

		public DrawPropertySegment()
		{
			m_Visibility = Default.Visibility;
			m_SymbolStart = Default.SymbolStart;
		}

		internal DrawPropertySegment(DrawPropertySegment other)
		{
			m_Visibility = other.m_Visibility;
			m_SymbolStart = other.m_SymbolStart;
		}

		/// <summary>
		/// True only when every bit of flag is set. With visibility 3, Has(ShowChainageText) gives
		/// 3 &amp; 4 = 0, which is not 4, so false. Has(Hide) is always true, because x &amp; 0 is
		/// 0.
		/// </summary>
		internal bool Has(VisibilityFlags flag)
		{
			return (m_Visibility & flag) == flag;
		}
	}
}
