/*
 * A single Cancel button that raises CancelMouseClicked only for left clicks. Assigning a
 * LocateStatusInfo labels the button "Sent" while Cancelling is set, else "Cancel".
 * OnAfterSetColorsOnControls makes the background transparent and puts back the brown button
 * colors.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using RalvoLio.DataClient.ShortLocates;

namespace caltaVan.UI.ShortLocate.UserControls
{
    public partial class LocateControlCancel : UserControl
    {
        private const string TextSentStatus = "Sent";
        private const string TextCancelStatus = "Cancel";

        public LocateControlCancel()
        {
            InitializeComponent();
        }

        public event MouseEventHandler CancelMouseClicked;

        private LocateStatusInfo _LocateStatusInfo;
        public LocateStatusInfo LocateStatusInfo
        {
            get { return _LocateStatusInfo; }
            set
            {
                _LocateStatusInfo = value;
                // A null value is kept, but the label is not reset, so it shows the last non-null
                // status.
                if (_LocateStatusInfo != null)
                {
                    btnCancel.Text = _LocateStatusInfo.Cancelling ? TextSentStatus : TextCancelStatus;
                }
            }
        }

        public void OnAfterSetColorsOnControls()
        {
            // The style has to come first, or WinForms throws when the back color is set to
            // Color.Transparent.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            btnCancel.Appearance.BackColor = Color.Brown;
            btnCancel.Appearance.ForeColor = Color.White;
        }

        private void HandleBtnCancelMouseClicked(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                OnCancelMouseClicked(e);
            }
        }

        protected virtual void OnCancelMouseClicked(MouseEventArgs e)
        {
            // The local copy keeps a handler that is removed after the null check from leading to
            // a null call.
            var evnt = CancelMouseClicked;
            if (evnt != null) evnt(this, e);
        }
    }
}
