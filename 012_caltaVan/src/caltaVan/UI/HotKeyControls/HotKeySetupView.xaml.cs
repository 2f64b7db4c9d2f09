/*
 * Code-behind that only loads the control's XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace caltaVan.UI.HotKeyControls
{
    public partial class HotKeySetupView : UserControl
    {
        public HotKeySetupView()
        {
            InitializeComponent();
        }
    }
}
