using System.Windows.Controls;

namespace caltaVan.UI.InstrumentFundamentals;

public partial class InstrumentFundamentalsView : UserControl
{
    public InstrumentFundamentalsView()
    {
        // The view model is supplied as DataContext by the window's host.
        InitializeComponent();
    }
}
