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
            // The matching XAML has no content, so this control renders nothing.
            InitializeComponent();
        }
    }
}
