using System.Windows.Controls;

namespace caltaVan.UI.HiLowTicker
{
    public partial class HiLowTickerSettingsView : UserControl
    {
        /// <summary>
        /// Loads the filter editor of the XAML, bound to the ticker's view model; this panel has no
        /// behaviour of its own.
        /// </summary>
        public HiLowTickerSettingsView()
        {
            InitializeComponent();
        }

    }
}
