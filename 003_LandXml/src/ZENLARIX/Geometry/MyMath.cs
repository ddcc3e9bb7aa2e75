namespace ZENLARIX.Geometry
{
	public class MyMath
	{
		/// <summary>
		/// 0 when min &lt;= value &lt;= max, -1 below the range, 1 above it.
		/// </summary>
		public static int BetWeen(int value, int min, int max)
		{
			if (value < min)
				return -1;
			if (value > max)
				return 1;
			return 0;
		}
	}
}
