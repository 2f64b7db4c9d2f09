using System.Windows.Controls;

namespace caltaVan.UI.MarketWatch
{
    public partial class MarketWatchSettingsView : UserControl
    {
        /// <summary>
        /// The view holds no content and is built from its XAML only.
        /// </summary>
        public MarketWatchSettingsView()
        {
            InitializeComponent();
        }
    }
}
