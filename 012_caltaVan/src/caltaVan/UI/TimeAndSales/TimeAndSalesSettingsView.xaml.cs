using System.Windows.Controls;

namespace caltaVan.UI.TimeAndSales
{
    /// <summary>
    /// Interaction logic for TimeAndSalesSettingsView.xaml
    /// </summary>
    public partial class TimeAndSalesSettingsView : UserControl
    {
        public TimeAndSalesSettingsView()
        {
            // Built from the matching XAML, whose controls bind the window's list filters.
            InitializeComponent();
        }
    }
}
