using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZENLARIX.Utils
{
	/// <summary>
	/// The application's key/value settings, kept with their types in a file of the user's
	/// application-data folder. Loaded on first use; Save writes it.
	/// </summary>
	public class ApplicationStorage
	{
		#region Variables
		private static ApplicationStorage m_Instance;
		private Hashtable m_Values;
		private string m_FileName;
		#endregion

		private ApplicationStorage()
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZENLARIX");
			m_FileName = Path.Combine(folder, "Viewer.settings");
			m_Values = new Hashtable();
			if (File.Exists(m_FileName))
			{
				try
				{
					using (FileStream stream = File.OpenRead(m_FileName))
						m_Values = (Hashtable)new BinaryFormatter().Deserialize(stream);
				}
				catch (Exception ex)
				{
					Log.Error(ex, "ApplicationStorage");
				}
			}
		}

		public static ApplicationStorage Instance()
		{
			if (m_Instance == null)
				m_Instance = new ApplicationStorage();
			return m_Instance;
		}

		/// <summary>
		/// The value of the key; null when there is none.
		/// </summary>
		public object this[string key]
		{
			get { return m_Values[key]; }
			set { m_Values[key] = value; }
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_FileName));
			using (FileStream stream = File.Create(m_FileName))
				new BinaryFormatter().Serialize(stream, m_Values);
		}
	}
}
