using System.Windows.Controls;

namespace caltaVan.UI.MarketWatch
{
    public partial class MarketWatchSettingsView : UserControl
    {
        /// <summary>
        /// The view is built from its XAML only; its controls bind the Market Watch view model.
        /// </summary>
        public MarketWatchSettingsView()
        {
            InitializeComponent();
        }
    }
}
