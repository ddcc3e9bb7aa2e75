using System;
using System.IO;
using System.Reflection;
using ZENLARIX.Utils;

namespace Tests
{
	/// <summary>
	/// Points the program's settings at a folder of the tests' own, so that a test run leaves the
	/// user's settings as they were. Every test class whose code reaches the settings calls Use.
	/// </summary>
	static class TemporarySettings
	{
		static readonly string m_Folder = Path.Combine(Path.GetTempPath(), "ZENLARIX.Tests");

		/// <summary>
		/// Starts the run on an empty folder, kept for the rest of the run: the program writes
		/// its settings again whenever a drawing closes.
		/// </summary>
		public static void Use()
		{
			if (Environment.GetEnvironmentVariable("XDG_CONFIG_HOME") == m_Folder)
				return;
			if (Directory.Exists(m_Folder))
				Directory.Delete(m_Folder, true);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_Folder);
			Reload();
		}

		/// <summary>
		/// Drops the loaded store, so the next use reads the file again, as at the next start.
		/// </summary>
		public static void Reload()
		{
			typeof(ApplicationStorage).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}
}
