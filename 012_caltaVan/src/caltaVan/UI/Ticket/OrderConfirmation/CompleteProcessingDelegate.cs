/*
 * Signature for code called with the DialogResult once order confirmation completes.
 */
using System.Windows.Forms;

namespace caltaVan.UI.Ticket.OrderConfirmation;

public delegate void CompleteProcessingDelegate(DialogResult result);
