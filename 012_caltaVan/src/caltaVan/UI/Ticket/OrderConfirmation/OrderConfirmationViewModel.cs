/*
 * Backs the confirmation dialog. It holds the order, its recap and the ticket settings, and turns
 * Send and Cancel into a call of CompleteProcessingDelegate with OK or Cancel. The delegate has no
 * default handler, so its owner (the confirmation window here) must assign it before either
 * command runs.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Forms;
using System.Windows.Input;
using RalvoLio.DataClient.Orders;
namespace caltaVan.UI.Ticket.OrderConfirmation;

public class OrderConfirmationViewModel : ObservableObject
{
    public OrderConfirmationViewModel(OrderPlacementRequest orderPlacementRequest, OrderRecap orderRecap, TicketSettingsViewModel ticketSettings)
    {
        OrderPlacementRequest = orderPlacementRequest;
        OrderRecap = orderRecap;
        SendCommand = new RelayCommand(OnSend);
        CancelCommand = new RelayCommand(OnCancel);
        TicketSettings = ticketSettings;
        Logging.Log("Debug", nameof(OrderConfirmationViewModel) + ".ctor",
            orderPlacementRequest.ToString(), true);
    }

    /// <summary>
    /// The parameterless constructor leaves the order, recap, commands and delegate unset.
    /// </summary>
    public OrderConfirmationViewModel()
    {

    }

    public TicketSettingsViewModel TicketSettings { get; set; }

    public CompleteProcessingDelegate CompleteProcessingDelegate { get; set; } = null!;
    public OrderPlacementRequest OrderPlacementRequest { get; }
    public OrderRecap OrderRecap { get; }

    public ICommand SendCommand { get; }
    public ICommand CancelCommand { get; }

    private void OnSend()
    {
        CompleteProcessingDelegate(DialogResult.OK);
    }

    private void OnCancel()
    {
        CompleteProcessingDelegate(DialogResult.Cancel);
    }
}
