/*
 * Code-behind for the account selector control: when a combo box's drop-down closes, the combo
 * briefly stops receiving mouse hits until pending input has been dispatched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace caltaVan.UI.AccountSelector
{
    public partial class AccountSelectorView : UserControl
    {
        public AccountSelectorView()
        {
            InitializeComponent();
        }

        private void OnComboBoxDropDownClosed(object sender, System.EventArgs e)
        {
            if (sender is not ComboBox combo)
                return;

            // The flag is restored at Input priority, so mouse input already queued when the
            // drop-down closed is dispatched first while the combo ignores hits.
            combo.IsHitTestVisible = false;
            combo.Dispatcher.BeginInvoke(DispatcherPriority.Input,
                new System.Action(() => combo.IsHitTestVisible = true));
        }
    }
}
