/*
 * OnLegsGridBeginningEdit cancels any cell edit it is raised for, so the legs grid cannot be
 * edited in place.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.OptionChain;

public partial class OptionChainOrderTicketView : UserControl
{
    public OptionChainOrderTicketView()
    {
        InitializeComponent();
    }

    private void OnLegsGridBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
        e.Cancel = true;
    }
}
