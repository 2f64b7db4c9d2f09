/*
 * Shows a confirmation dialog for a new order unless that is turned off, sends the order to the
 * shared order handler only if accepted, and returns both the outcome and the updated confirmation
 * setting.
 */
using Infragistics.Win.UltraWinToolbars;
using caltaVan;
using caltaVan.Constants;
using caltaVan.LevelII;
using caltaVan.LevelII.Logging;
using caltaVan.Models;
using caltaVan.Orders;
using caltaVan.Properties;
using caltaVan.Stocks;
using caltaVan.Utilities;
using CybeVio;
using System.Collections.Concurrent;
using System.Windows.Forms;
using RalvoLio.Models.Enums;

namespace caltaVan.LevelII
{
    public static class LevelIIExtender
    {
        /// <summary>
        /// The bool parameter is a copy, so the caller must store the second tuple item to keep a
        /// change made in the dialog.
        /// </summary>
        public static (bool, bool) ConfirmAndPlaceOrder(IWin32Window caller,
                NewOrderSingleInfo newOrderSingleInfo, bool isOrderConfirmationDisabled, string ucType)
        {
            // Starts true so that, with confirmation off, the order is placed without asking.
            bool returnvalue = true;
            var orderMgr = DataManager.OrderComHandler;
            if (!isOrderConfirmationDisabled)
            {
                var form = new Forms.OrderConfirmationForm(newOrderSingleInfo, ucType);
                form.ShowDialog(caller);
                // Read only after ShowDialog returns, when the user's choices are final.
                isOrderConfirmationDisabled = form.DisableOrderConfirmation;
                returnvalue = form.Response;
            }
            if (returnvalue)
            {
                orderMgr.setAction(newOrderSingleInfo);
            }
            return (returnvalue, isOrderConfirmationDisabled);
        }   
    }
}
