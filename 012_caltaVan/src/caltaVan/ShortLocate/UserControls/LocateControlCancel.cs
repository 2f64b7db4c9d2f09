/*
 * A user control holding one Cancel button whose left clicks are re-raised as CancelMouseClicked,
 * with this control rather than the button as sender. Assigning LocateStatusInfo relabels the
 * button from its Cancelling flag. OnAfterSetColorsOnControls restores the designer colours of
 * brown with white text on a transparent background.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
// ReSharper disable once CheckNamespace

namespace caltaVan.ShortLocate.UserControls
{
    public partial class LocateControlCancel : UserControl
    {
        #region **************************************************** Contants

        private const string TextSentStatus = "Sent";
        private const string TextCancelStatus = "Cancel";

        #endregion **************************************************** Contants

        #region **************************************************** Properties

        private LocateStatusInfo _LocateStatusInfo;
        public LocateStatusInfo LocateStatusInfo
        {
            get { return _LocateStatusInfo; }
            // A null value is stored but leaves the button text unchanged; otherwise Cancelling
            // true shows "Sent" and false shows "Cancel".
            set
            {
                _LocateStatusInfo = value;
                if (_LocateStatusInfo != null)
                {
                    btnCancel.Text = _LocateStatusInfo.Cancelling ? TextSentStatus : TextCancelStatus;
                }
            }
        }
        #endregion **************************************************** Properties

        #region **************************************************** Custom Events
        public event MouseEventHandler CancelMouseClicked;
        #endregion **************************************************** Custom Events
        #region **************************************************** Construction

        public LocateControlCancel()
        {
            InitializeComponent();
        }
        #endregion **************************************************** Construction

        #region **************************************************** Methods

        public void OnAfterSetColorsOnControls()
        {
            // The style must be enabled before assigning Color.Transparent, or WinForms rejects
            // the transparent back colour.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            btnCancel.Appearance.BackColor = Color.Brown;
            btnCancel.Appearance.ForeColor = Color.White;
        }
        #endregion **************************************************** Methods

        private void HandleBtnCancelMouseClicked(object sender, MouseEventArgs e)
        {
            // Clicks with any button other than left end here without raising the event.
            if (e.Button != MouseButtons.Left) return;
            OnCancelMouseClicked(e);
        }

        protected virtual void OnCancelMouseClicked(MouseEventArgs e)
        {
            // The local copy keeps the null check and the call on the same delegate if a handler
            // unsubscribes at the same moment.
            var evt = CancelMouseClicked;
            if (evt != null)
            {
                evt(this, e);
            }
        }
    }
}
