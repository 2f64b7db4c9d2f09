using System.Windows.Controls;

namespace caltaVan.UI.Ticket;

/// <summary>
/// Interaction logic for ticketview.xaml
/// </summary>
public partial class TicketView : UserControl
{
    /// <summary>
    /// Loads the number inputs declared in the XAML.
    /// </summary>
    public TicketView()
    {
        InitializeComponent();
    }
}
