using System.Windows.Controls;


namespace caltaVan.UI.Locates;

/// <summary>
/// Interaction logic for NewShortLocateView.xaml
/// </summary>
public partial class NewShortLocateView : UserControl
{
    /// <summary>
    /// Code-behind only loads the XAML.
    /// </summary>
    public NewShortLocateView()
    {
        InitializeComponent();
    }
}
