/*
 * A small user control with Accept and Cancel buttons that turns left-button clicks into its own
 * AcceptMouseClicked and CancelMouseClicked events, with this control rather than the button as
 * sender. Assigning LocateStatusInfo relabels the Cancel button from that object's Cancelling
 * flag. OnAfterSetColorsOnControls puts back the same button colours the designer assigns and
 * makes the control's own background transparent.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
// ReSharper disable once CheckNamespace

namespace caltaVan.ShortLocate.UserControls
{
    public partial class LocateControlAcceptCancel : UserControl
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
            // A null value is stored but leaves the Cancel button text unchanged; otherwise
            // Cancelling true shows "Sent" and false shows "Cancel".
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
        public event MouseEventHandler AcceptMouseClicked;
        public event MouseEventHandler CancelMouseClicked;
        #endregion **************************************************** Custom Events

        #region **************************************************** Construction

        public LocateControlAcceptCancel()
        {
            InitializeComponent();
        }
        #endregion **************************************************** Construction

        #region **************************************************** Methods

        /// <summary>
        /// Sets Accept to green and Cancel to brown, both with white text. Transparent back colour
        /// support is enabled first because WinForms rejects Color.Transparent as BackColor on a
        /// control without that style.
        /// </summary>
        public void OnAfterSetColorsOnControls()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            btnAccept.Appearance.BackColor = Color.Green;
            btnAccept.Appearance.ForeColor = Color.White;
            btnCancel.Appearance.BackColor = Color.Brown;
            btnCancel.Appearance.ForeColor = Color.White;
        }

        #endregion **************************************************** Methods


        private void HandleBtnAcceptMouseClicked(object sender, MouseEventArgs e)
        {
            // Right and middle clicks stop here, so subscribers only ever see left clicks.
            if (e.Button != MouseButtons.Left) return;
            OnAcceptMouseClicked(e);
        }

        protected virtual void OnAcceptMouseClicked(MouseEventArgs e)
        {
            // Copying the delegate first means the null check and the call use the same handler
            // list, even if the last handler unsubscribes in between.
            var evt = AcceptMouseClicked;
            if (evt != null)
            {
                evt(this, e);
            }
        }

        private void HandleBtnCancelMouseClicked(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            OnCancelMouseClicked(e);
        }

        protected virtual void OnCancelMouseClicked(MouseEventArgs e)
        {
            var evt = CancelMouseClicked;
            if (evt != null)
            {
                evt(this, e);
            }
        }
    }



}
