using System.Windows.Forms;

namespace RalvoLio.Controls
{
    /// <summary>
    /// A borderless popup window (hints, small pop-ups): placed by its owner, kept off the taskbar
    /// and shown without taking the focus from the window below.
    /// </summary>
    public class PopupBaseForm : Form
    {
        public PopupBaseForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        protected override bool ShowWithoutActivation => true;
    }
}
