using System.Windows.Controls;

namespace caltaVan.UI.DayTradeOnly;

/// <summary>
/// Interaction logic for DayTradeOnlyView.xaml
/// </summary>
public partial class DayTradeOnlyView : UserControl
{
    /// <summary>
    /// Creates DtoButton and DtoPopup from the XAML; both stay null until then.
    /// </summary>
    public DayTradeOnlyView()
    {
        InitializeComponent();
    }
}
