using System.Windows.Controls;

namespace caltaVan.UI.TimeAndSales
{
    /// <summary>
    /// Interaction logic for TimeAndSalesView.xaml
    /// </summary>
    public partial class TimeAndSalesView : UserControl
    {
        public TimeAndSalesView()
        {
            // The matching XAML is empty, so this view has no visible content.
            InitializeComponent();
        }
    }
}
