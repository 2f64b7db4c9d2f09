using System.Windows.Controls;

namespace caltaVan.UI.HiLowTicker
{
    public partial class HiLowTickerSettingsView : UserControl
    {
        /// <summary>
        /// Loads the empty XAML markup; this panel has no behaviour of its own.
        /// </summary>
        public HiLowTickerSettingsView()
        {
            InitializeComponent();
        }

    }
}
