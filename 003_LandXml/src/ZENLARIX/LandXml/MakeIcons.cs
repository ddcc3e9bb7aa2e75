using System.Drawing;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Draws the point and start symbols.
	/// </summary>
	public class MakeIcons
	{
		public enum Icons
		{
			NONE,
			CROSS,
			CIRCLE
		}

		private const int Size = 3;

		public static void DrawCross(Graphics g, int x, int y, Pen pen)
		{
			g.DrawLine(pen, x - Size, y - Size, x + Size, y + Size);
			g.DrawLine(pen, x - Size, y + Size, x + Size, y - Size);
		}

		/// <summary>
		/// Draws the symbol centred on x, y; NONE draws nothing.
		/// </summary>
		public static void DrawIcon(Graphics g, Icons icon, int x, int y, Pen pen)
		{
			switch (icon)
			{
				case Icons.CROSS:
					DrawCross(g, x, y, pen);
					break;
				case Icons.CIRCLE:
					g.DrawEllipse(pen, x - Size, y - Size, 2 * Size, 2 * Size);
					break;
			}
		}
	}
}
