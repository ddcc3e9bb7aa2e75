/*
 * Models a named drawing layer with a visibility flag, a side-joining flag and a color. Each new
 * layer takes the next color from a static palette shared by all layers, and Reset restarts that
 * cycle.
 */
using System.Drawing;

namespace Editor
{
    public class Layer
    {
        #region private member variables
        private bool    m_bIsVisible;
        private string  m_sName;
        private Color   m_Color;
        private bool m_JoinSides;

        /// <summary>
        /// Index of the palette color handed out last. It starts at -1, so the first layer gets
        /// index 0.
        /// </summary>
        private static int m_LastColorIdx = -1;
        private static Color[] m_Colors = new Color[] { Color.Blue, Color.Green, Color.Red, Color.DarkGoldenrod };
        #endregion

        #region properties
        public bool IsVisible
        {
            set { m_bIsVisible = value; }
            get { return m_bIsVisible;  }
        }
        public string Name
        {
            set { m_sName = value; }
            get { return m_sName;  }
        }
        public Color Color
        {
            set { m_Color = value; }
            get { return m_Color;  }
        }
        public Pen Pen
        {
            // Each read creates a new Pen that the caller owns.
            get { return new Pen( m_Color); }
        }
        public bool JoinSides
        {
            set { m_JoinSides = value; }
            get { return m_JoinSides; }
        }
        #endregion

        #region constructors
        public Layer()
        {
            m_bIsVisible = true;

            m_JoinSides = true;

            // With four colors the indices go 0, 1, 2, 3. At 3 the test 3 < 3 fails, so the index
            // wraps to 0 and the fifth layer is blue again.
            if ( m_LastColorIdx < m_Colors.GetLength(0)-1)
            {
                m_LastColorIdx++;
            }
            else
            {
                m_LastColorIdx = 0;
            }
            m_Color = m_Colors[ m_LastColorIdx];
        }
        /// <summary>
        /// The default constructor runs first, so a named layer also advances the shared color
        /// cycle.
        /// </summary>
        public Layer( string sName) : this()
        {
            m_sName = sName;
        }
        #endregion

        #region public member methods
        public override string ToString()
        {
 	        return m_sName;
        }
        #endregion

        #region public static methods
        public static void Reset()
        {
            m_LastColorIdx = -1;
        }
        #endregion
    }
}
