/*
 * Hosts the confirmation dialog. It creates the view model, makes it the DataContext and routes
 * its completion delegate to CompleteProcessing, which closes the window with true for OK and
 * false otherwise.
 */
using BaseUtils;
using System.Windows;
using System.Windows.Forms;
using RalvoLio.DataClient.Orders;
namespace caltaVan.UI.Ticket.OrderConfirmation;

/// <summary>
/// Interaction logic for OrderConfirmationWindow.xaml
/// </summary>
public partial class OrderConfirmationWindow : Window
{
    public OrderConfirmationWindow(OrderPlacementRequest orderPlacementRequest, OrderRecap orderRecap, TicketSettingsViewModel ticketSettings)
    {
        InitializeComponent();

        var viewModel = new OrderConfirmationViewModel(orderPlacementRequest, orderRecap, ticketSettings);
        DataContext = viewModel;

        viewModel.CompleteProcessingDelegate = CompleteProcessing;
    }

    private void CompleteProcessing(System.Windows.Forms.DialogResult result)
    {
        // Queued on the dispatcher, so the command returns before the window closes. Setting
        // DialogResult requires a window opened with ShowDialog.
        Dispatcher.BeginInvoke(() =>
        {
            DialogResult = result == System.Windows.Forms.DialogResult.OK;
            Logging.Log("Debug", nameof(OrderConfirmationWindow) + "." + nameof(CompleteProcessing), $"Result: {result}", true);
            Close();
        });
    }
}
