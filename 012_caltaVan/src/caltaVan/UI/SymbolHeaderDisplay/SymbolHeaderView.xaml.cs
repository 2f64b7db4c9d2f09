/*
 * Code-behind for the symbol header view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace caltaVan.UI.SymbolHeaderDisplay;

public partial class SymbolHeaderView : UserControl
{
    public SymbolHeaderView()
    {
        InitializeComponent();
    }
}
