/*
 * Code-behind for the clock view; the constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace caltaVan.Components.Clock
{
    public partial class ClockView : UserControl
    {
        public ClockView()
        {
            InitializeComponent();
        }
    }
}
