/*
 * QueryPerfCounter times code with the Windows high-resolution counter. Call Start, run the code,
 * call Stop, then ask Duration for nanoseconds per iteration. The counter frequency is read once
 * in the constructor, which throws a Win32Exception if the counter cannot be queried.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ZENLARIX.Utils
{
	public class QueryPerfCounter
	{
		private long start = 0;
		private long stop = 0;
		private long frequency = 0;

		/// <summary>
		/// Converts seconds into nanoseconds.
		/// </summary>
		private decimal multiplier = new decimal(1.0e9);

		[DllImport("KERNEL32")]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency);

		//=========================================================
		public QueryPerfCounter()
		{
			if (!QueryPerformanceFrequency(out frequency))
				throw new Win32Exception();
		}

		public void Start()
		{
			QueryPerformanceCounter(out start);
		}

		public void Stop()
		{
			QueryPerformanceCounter(out stop);
		}
		//---------------------------------------------------------
		public double Duration(int iterations)
		{
			// Counts divided by frequency give seconds. For example, 3000 counts at 10,000,000 Hz
			// over 10 iterations give 30,000 ns each.
			return (((stop - start) * (double)this.multiplier) / this.frequency) / iterations;
		}
	}
}
