/*
 * Code-behind for the replace-order dialog. The constructor builds the Yes/No buttons, the share,
 * limit and stop price editors and the description label from the designer half, whose events are
 * wired to the handlers below.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.Misc;

using caltaVan.Utilities;
using caltaVan.SettingsUtilityTools;
using caltaVan.DataManager;
using caltaVan.DataManager.Messages;

using caltaVan.Forms;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.DataClient.Portfolio;
using caltaVan.DataManager.Components;

namespace caltaVan.UI.OrdersPositions
{
    public partial class ReplaceOrder : OnDemandLayoutForm
    {
        #region Private Vars

        private string _orderSecTypeDesc;
        private IBaseOrder _order;
        private bool _isRange;
        private bool _deleteOnly;
        private bool _cancelled;

        private readonly TimeSpan _cancellationTimeSpan = TimeSpan.FromSeconds(15);
        private OrderEventHandler _eventHandler = new OrderEventHandler();
        private System.Threading.CancellationTokenSource _tokenSource;
        #endregion

        #region Interface

        public ReplaceOrder()
        {
            // Must run before any control field is used: it creates every control and attaches the
            // ValueChanged and Click handlers.
            InitializeComponent();
        }

        double LastPrice1 { get; set; }
        double LastPrice2 { get; set; }

        #endregion

        #region Event Handlers

        private void spinPrice_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to the stop price editor, which the designer creates hidden.
        /// </summary>
        private void spinPrice2_ValueChanged(object sender, EventArgs e)
        {
        }

      

        private void uBtnCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the No button, Yes has no DialogResult set, so clicking it does not close the
        /// dialog by itself.
        /// </summary>
        private async void uBtnOK_Click(object sender, EventArgs e)
        {
        }

        #endregion Event Handlers


    }
}
