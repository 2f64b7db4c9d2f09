using System.Windows;

namespace caltaVan.UI.TimeAndSales;

/// <summary>
/// Interaction logic for NewTimeAndSalesView.xaml
/// </summary>
public partial class NewTimeAndSalesView
{
    public NewTimeAndSalesView()
    {
        // Builds the symbol search box and the DevExpress grid declared in the XAML.
        InitializeComponent();
    }
}
