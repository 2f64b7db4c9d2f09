/*
 * Code-behind for the position display control; it only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;


namespace caltaVan.UI.PositionDisplay
{
    public partial class PositionDisplayView : UserControl
    {
        public PositionDisplayView()
        {
            InitializeComponent();
        }

    }
}
