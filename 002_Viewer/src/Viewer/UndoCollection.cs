/*
 * Keeps undo snapshots of LandXml elements: an UndoElement pairs a live IXmlElement with a clone
 * taken when it is built, and RestoreElement switches the live reference back to that clone.
 * UndoCollection is a plain Stack shared through a lazily created single instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ZENLARIX.LandXml;

namespace Viewer
{
    public class UndoElement
    {
        private IXmlElement m_XmlElement;
        private IXmlElement m_XmlElementLast;

        public IXmlElement XmlElement
        {
            get
            {
                return m_XmlElement;
            }
            set
            {
                m_XmlElement = value;
            }
        }
        public IXmlElement XmlElementLast
        {
            get
            {
                return m_XmlElementLast;
            }
            set
            {
                m_XmlElementLast = value;
            }
        }
        /// <summary>
        /// Leaves both references null, so a derived class must set them before RestoreElement is
        /// useful.
        /// </summary>
        protected UndoElement()
        {
        }
        public UndoElement(IXmlElement element)
        {
            m_XmlElement = element;
            // The element must implement ICloneable, or the cast throws; a null element fails on
            // Clone.
            m_XmlElementLast = (IXmlElement)((ICloneable)element).Clone();
        }
        public IXmlElement RestoreElement()
        {
            // After this, both properties point to the same object, so later edits to it also
            // change the snapshot.
            m_XmlElement = m_XmlElementLast;
            return m_XmlElement;
        }
    }

    public class UndoCollection : Stack
    {
        static UndoCollection instance;
        public static UndoCollection Instance
        {
            get
            {
                if (instance != null)
                {
                    return instance;
                }

                instance = new UndoCollection();
                return instance;
            }
        }
    }
}
