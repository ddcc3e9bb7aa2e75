/*
 * Event data that reports either which toggle button was clicked or which form event occurred.
 * Each single-value constructor sets the other field to None, so a handler can tell the two kinds
 * apart by checking which one is not None. The copy constructor keeps both values.
 */
using System;
using System.Windows.Forms;

namespace ZENLARIX.Controls
{
    public class VisibleEnableEventArgs : EventArgs
    {
        #region Custom Types
        /// <summary>
        /// Solo is a separate value from Visible and Enable, so a handler can tell it apart from
        /// them.
        /// </summary>
        public enum Button
        {
            None,
            Visible,
            Enable,
            Solo
        };
        public enum FormEvent
        {
            None,
            Hide,
            FocusLost
        }
        #endregion

        #region Member Variables
        private Button m_ButtonClicked;
        private FormEvent m_FormEvent;
        #endregion

        #region Properties
        public Button ButtonClicked
        {
            get { return m_ButtonClicked; }
            set { m_ButtonClicked = value; }
        }
        public FormEvent FormEventRaised
        {
            get { return m_FormEvent; }
            set { m_FormEvent = value; }
        }
        #endregion

        #region Overloaded Constructors
        public VisibleEnableEventArgs()
        {
            m_ButtonClicked = Button.None;
            m_FormEvent = FormEvent.None;
        }
        public VisibleEnableEventArgs(Button buttonClicked)
        {
            m_ButtonClicked = buttonClicked;
            m_FormEvent = FormEvent.None;
        }
        public VisibleEnableEventArgs( FormEvent frmEvent )
        {
            m_FormEvent = frmEvent;
            m_ButtonClicked = Button.None;
        }
        /// <summary>
        /// Copies both fields as they are, so a mixed button and form event pair survives the copy;
        /// a null argument throws.
        /// </summary>
        public VisibleEnableEventArgs( VisibleEnableEventArgs other )
        {
            m_FormEvent = other.FormEventRaised;
            m_ButtonClicked = other.ButtonClicked;
        }
        #endregion
    }
}
