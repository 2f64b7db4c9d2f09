/*
 * A pair of Accept and Cancel buttons that pass left-button clicks on to consumers through
 * AcceptMouseClicked and CancelMouseClicked, with the control itself as sender. Assigning a
 * LocateStatusInfo relabels the Cancel button "Sent" while its Cancelling flag is set, and
 * "Cancel" otherwise. OnAfterSetColorsOnControls gives the control a transparent background and
 * puts back the green and brown button colors.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using RalvoLio.DataClient.ShortLocates;

namespace caltaVan.UI.ShortLocate.UserControls
{
    public partial class LocateControlAcceptCancel : UserControl
    {
        /// <summary>
        /// Shown on the Cancel button while the assigned status reports Cancelling;
        /// TextCancelStatus is also the designer's starting label.
        /// </summary>
        private const string TextSentStatus = "Sent";
        private const string TextCancelStatus = "Cancel";

        public LocateControlAcceptCancel()
        {
            InitializeComponent();
        }

        public event MouseEventHandler AcceptMouseClicked;
        public event MouseEventHandler CancelMouseClicked;

        private LocateStatusInfo _LocateStatusInfo;
        public LocateStatusInfo LocateStatusInfo
        {
            get { return _LocateStatusInfo; }
            set
            {
                _LocateStatusInfo = value;
                // A null value is stored but leaves the label as it was, so "Sent" stays after a
                // cancelling status is replaced by null.
                if (_LocateStatusInfo != null)
                {
                    btnCancel.Text = _LocateStatusInfo.Cancelling ? TextSentStatus : TextCancelStatus;
                }
            }
        }

        public void OnAfterSetColorsOnControls()
        {
            // The style must be enabled before Color.Transparent is assigned, or WinForms rejects
            // the transparent back color with an exception.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            btnAccept.Appearance.BackColor = Color.Green;
            btnAccept.Appearance.ForeColor = Color.White;
            btnCancel.Appearance.BackColor = Color.Brown;
            btnCancel.Appearance.ForeColor = Color.White;
        }

        private void HandleBtnAcceptMouseClicked(object sender, MouseEventArgs e)
        {
            // Right and middle clicks are dropped here and raise no event.
            if (e.Button == MouseButtons.Left)
            {
                OnAcceptMouseClicked(e);
            }
        }

        protected virtual void OnAcceptMouseClicked(MouseEventArgs e)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a null invocation.
            var evnt = AcceptMouseClicked;
            if (evnt != null) evnt(this, e);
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
            var evnt = CancelMouseClicked;
            if (evnt != null) evnt(this, e);
        }
    }
}
