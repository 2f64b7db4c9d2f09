using System.Windows.Controls;

using caltaVan.UI.Scanner.Helper;

namespace caltaVan.UI.Scanner
{
    /// <summary>
    /// Interaction logic for ScannerView.xaml
    /// </summary>
    public partial class ScannerView : UserControl
    {
        public ScannerView()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
