using System.Windows.Controls;

namespace caltaVan.UI.Ticket;
/// <summary>
/// Interaction logic for TicketSettingsView.xaml
/// </summary>
public partial class TicketSettingsView : UserControl
{
    /// <summary>
    /// The code-behind only loads the XAML. The checkboxes have no handlers here.
    /// </summary>
    public TicketSettingsView()
    {
        InitializeComponent();
    }
}
