/*
 * Func is a crude stopwatch. A call with end false stores the tick count in one shared static
 * field, and a later call with end true traces the milliseconds since then. Because the start is
 * shared, overlapping timings overwrite each other.
 */
using System;
using System.Diagnostics;

namespace ZENLARIX.Utils
{
	public class Func
	{
		/// <summary>
		/// Start tick shared by all callers.
		/// </summary>
		private static int m_Ticks = 0;
		//=========================================================
		protected Func()
		{ }

		public static void Performance(bool end, string message)
		{
			if (end)
			{
				int endTick = Environment.TickCount;
				int totalTime = endTick - m_Ticks;
				Trace.WriteLine(message + " = " + totalTime.ToString() + " milliseconds.");
			}
			else
			{
				m_Ticks = Environment.TickCount;
			}
		}

		public static void PerformanceFine(bool end, string message)
		{
		}
	}
}
