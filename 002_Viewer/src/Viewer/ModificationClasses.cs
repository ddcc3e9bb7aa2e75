/*
 * Pairs LandXml elements with a line number and position and keeps them in a shared, lazily
 * created ArrayList. ModifiedCollection.Instance returns the same list on every access, while its
 * public constructor can still create separate lists.
 */
using System.Collections;
using ZENLARIX.LandXml;

namespace Viewer
{
    public class ModifableElement
    {
        public enum Modification
        {
            Add = 0,
            Replace = 1
        }

        private int m_LineNumber;
        private int m_LinePosition;
        private ZENLARIX.LandXml.XmlElement m_XmlElement;

        public int LineNumber
        {
            get { return m_LineNumber; }
            set { m_LineNumber = value; }
        }

        public int LinePosition
        {
            get {return m_LinePosition;}
            set {m_LinePosition = value;}
        }

        public ZENLARIX.LandXml.XmlElement XmlElement
        {
            get { return m_XmlElement; }
            set {m_XmlElement = value;}
        }

        /// <summary>
        /// Leaves XmlElement null until assigned; with either constructor both position values stay
        /// 0 until set.
        /// </summary>
        protected ModifableElement()
        {}
        
        public ModifableElement(ZENLARIX.LandXml.XmlElement element) 
        {
            m_XmlElement = element;
        }
    }

    public class ModifiedCollection : ArrayList
    {
        static ModifiedCollection instance;

        public static ModifiedCollection Instance 
        {
            get 
            {
                if (instance != null)
                    return instance;
                else
                {
                    instance = new ModifiedCollection();
                    return instance;
                }
            }
        }

        public ModifiedCollection()
        {}
    }
}
