/*
 * Code-behind for a WPF user control whose constructor loads its XAML-defined content.
 */
namespace caltaVan.UI;

using System.Windows.Controls;

public partial class OpenWindowsFlyoutView : UserControl {
    public OpenWindowsFlyoutView() => InitializeComponent();
}
