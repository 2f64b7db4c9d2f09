/*
 * Code-behind for the hot-key deck view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace caltaVan.UI.Ticket
{
    public partial class HotKeyDeckView : UserControl
    {
        public HotKeyDeckView()
        {
            InitializeComponent();
        }
    }
}
