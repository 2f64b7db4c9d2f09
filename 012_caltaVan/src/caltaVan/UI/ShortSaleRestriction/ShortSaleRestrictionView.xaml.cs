/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML;
 * it holds no logic or state.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace caltaVan.UI.ShortSaleRestriction;
/// <summary>
/// Interaction logic for ShortSaleRestrictionView.xaml
/// </summary>
public partial class ShortSaleRestrictionView : UserControl
{
    public ShortSaleRestrictionView()
    {
        InitializeComponent();
    }
}
