/*
 * Provides localized strings, icons and bitmaps from the assembly's "Viewer.Loc" resources through
 * one lazily created shared instance. Lookups without a culture use the calling thread's current
 * UI culture, so SetCultureInfo affects later lookups on that thread.
 */
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Threading;

namespace Viewer {
    class Loc {
        static Loc instance;
        ResourceManager rm;

        public static Loc Instance {
            get {
                if (instance != null) {
                    return instance;
                } else {
                    instance = new Loc();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Protected, so outside code obtains the object through Instance.
        /// </summary>
        protected Loc() {
            rm = new ResourceManager("Viewer.Loc", GetType().Assembly);
        }

        public bool SetCultureInfo(string cultureInfo)
        {
            try
            {
                // An unknown culture name makes the CultureInfo constructor throw; the catch
                // returns false and leaves the current culture unchanged.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureInfo);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public string GetString(string key)
        {
            string s = rm.GetString(key);

            if (s == null)
            {
                // A missing entry yields the key itself as the displayed text.
                return key;
            }

            return rm.GetString(key);
        }

        public string GetString(string key, string defaultString)
        {
            string s = rm.GetString(key);

            if (s == null)
            {
                return defaultString;
            }

            return s;
        }

        public Icon GetIcon(string key)
        {
            // A missing entry casts to null; an entry of another type throws InvalidCastException.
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
