using System.Windows.Controls;


namespace caltaVan.UI.Locates;

/// <summary>
/// Interaction logic for NewLocateView.xaml
/// </summary>
public partial class NewLocateView : UserControl
{
    /// <summary>
    /// Code-behind only loads the XAML.
    /// </summary>
    public NewLocateView()
    {
        InitializeComponent();
    }
}
