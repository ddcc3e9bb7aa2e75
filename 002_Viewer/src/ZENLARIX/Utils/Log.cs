using System;
using System.Diagnostics;

namespace ZENLARIX.Utils
{
	/// <summary>
	/// Writes errors and messages to the trace.
	/// </summary>
	public class Log
	{
		public static void Error(Exception exception, string context)
		{
			Trace.WriteLine("Error in " + context + ": " + exception.ToString());
		}

		public static void Message(string message)
		{
			Trace.WriteLine(message);
		}
	}
}
