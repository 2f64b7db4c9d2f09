/*
 * Code-behind that only loads the XAML-defined Level2View layout.
 */
using System.Windows.Controls;

namespace caltaVan.UI.Level2View;

public partial class Level2View : UserControl
{
    public Level2View()
    {
        InitializeComponent();
    }
}
