/*
 * Lazily created singleton that looks up localized strings, icons and bitmaps through a
 * ResourceManager on the "Editor.Loc" resources of this class's assembly, using the calling
 * thread's current UI culture, which SetCultureInfo changes.
 */
using System.Resources;
using System.Drawing;
using System.Threading;
using System.Globalization;

namespace Editor
{
	/// <summary>
	/// Classe introduite pour permettre une localisation simple.
	/// </summary>
	internal class Loc
	{
		private static Loc	instance;
		private ResourceManager rm;

		public static Loc Instance
		{
			get
			{
				if(instance != null)
					return instance;

				instance = new Loc();
				return instance;
			}
		}

        
		protected Loc()
		{
			rm = new ResourceManager("Editor.Loc", GetType().Assembly);
		}

		/// <summary>
		/// Returns false and leaves the culture unchanged when the CultureInfo constructor rejects
		/// the name.
		/// </summary>
		public bool SetCultureInfo(string cultureInfo)
		{
			try
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureInfo);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A missing key yields the key itself, so untranslated text shows its key.
		/// </summary>
		public string GetString(string key)
		{
			string res = rm.GetString(key);
			if(res == null)
				return key;
			return rm.GetString(key);
		}

		public string GetString(string key, string defaultString)
		{
			string res = rm.GetString(key);
			if(res == null)
				return defaultString;
			return res;
		}

		public Icon GetIcon(string key)
		{
			return (Icon)rm.GetObject(key);
		}

		public Bitmap GetBmp(string key)
		{
			return (Bitmap)rm.GetObject(key);
		}

		public object GetObject(string key)
		{
			return rm.GetObject(key);
		}
	}
}
