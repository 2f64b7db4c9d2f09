/*
 * Code-behind for a WPF user control laid out in XAML.
 */
using System.Windows.Controls;

namespace caltaVan.UI.SymbolHeaderDisplay;

public partial class LastPriceView : UserControl
{
    public LastPriceView()
    {
        InitializeComponent();
    }
}
