using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalvoLio.BaseClasses;
using RalvoLio.Controls;

namespace CybeVio.WinControl
{
    public class ChartHintWindow1 : PopupBaseForm
    {
        #region	ProPerty
        public bool Timed
        {
            get;
            set;
        }
        public int TimeOut
        {
            get;
            set;
        }
        #endregion
        #region Private Member
        /// <summary>
        /// This is a value type, so entries in m_List are copies and cannot be changed in place
        /// through the list.
        /// </summary>
        protected struct TextInfo
        {
            /// <summary>
            /// Both fields must be assigned before the local struct can be returned, because of C#
            /// definite assignment. A new field needs a line here too.
            /// </summary>
            internal static TextInfo Init(string text, bool bold)
            {
                TextInfo info;

                info.Text = text;
                info.Bold = bold;
                return info;
            }
            internal string Text;
            internal bool Bold;
        }
        List<TextInfo> m_List = new List<TextInfo>();
        private bool m_Activating;
        private Bitmap m_CacheBitmap;
        private bool m_Timed;
        private int m_Timeout;
        #endregion
        #region Window Style
        // Window class styles from http://msdn.microsoft.com/en-us/library/windows/desktop/ff729176(v=vs.85).aspx.
        private const int CS_VREDRAW = 0x0001; // Redraws the entire window if the vertical window size is changed.
        private const int CS_HREDRAW = 0x0002; // Redraws the entire window if the horizontal window size is changed.
        private const int CS_DBLCLKS = 0x0008; // The window class receives double-click notifications.
        private const int CS_OWNDC = 0x0020; // Allocates a unique device context for each window created using the window class.
        private const int CS_CLASSDC = 0x0040; // Allocates one device context to be shared by all windows created using the window class.
        private const int CS_PARENTDC = 0x0080; // Sets the clipping rectangle of the child window to that of the parent window.
        private const int CS_NOCLOSE = 0x0200; // Disables Close on the window menu.
        private const int CS_SAVEBITS = 0x0800; // Saves the window image to be used to restore the screen image if it is covered by another window. Use this window style only for small, short-lived windows such as menus or dialog boxes because it can consume large amounts of memory.
        private const int CS_BYTEALIGNCLIENT = 0x1000; // Aligns the window’s client area on a byte boundary (in the x direction). This style affects the width of the window and its horizontal placement on the display.
        private const int CS_BYTEALIGNWINDOW = 0x2000; // Aligns the window on a byte boundary (in the x direction). This style affects the width of the window and its horizontal placement on the display.
        private const int CS_GLOBALCLASS = 0x4000; // Indicates that the window class is an application global class. For more information, see the Application Global Classes section of About Window Classes.

        private const UInt32 WS_POPUP = 0x80000000;
        private const int WS_BORDER = 0x00800000;
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_POPUP is a UInt32 with its high bit set, so the OR yields a uint that does
                // not fit in int. unchecked keeps the cast from throwing in a checked build.
                cp.Style = unchecked((int)(cp.Style | WS_POPUP));
                cp.Style |= WS_BORDER;
                // CS_SAVEBITS suits a small, short-lived window like this hint, letting the screen
                // beneath be restored without a repaint.
                cp.ClassStyle |= CS_SAVEBITS;
                // This is a plain assignment, so it replaces every extended style the base set.
                // WS_EX_TOOLWINDOW keeps the popup off the taskbar and out of Alt+Tab.
                cp.ExStyle = WS_EX_TOOLWINDOW;
                return cp;
            }
        }
        #endregion
        #region Ctor UnInit
        /// <summary>
        /// This applies the designer settings and sets the backing fields. The Timed and TimeOut
        /// auto-properties keep their own defaults, false and 0.
        /// </summary>
        public ChartHintWindow1()
        {
            InitializeComponent();
            m_Timed = false;
            m_Timeout = 2500;
        }
        #endregion
        #region Method
        public void Clear()
        {
            m_List.Clear();
        }
        /// <summary>
        /// Text is stored as given, with no null check. Duplicate lines are kept, in the order they
        /// were added.
        /// </summary>
        public void Add(string text, bool bold)
        {
            m_List.Add(TextInfo.Init(text, bold));
        }
        #endregion
        #region Init and Unint
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // this
            // 
            this.BackColor = SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.ForeColor = SystemColors.InfoText;
            this.Name = "ChartHintWindow";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
