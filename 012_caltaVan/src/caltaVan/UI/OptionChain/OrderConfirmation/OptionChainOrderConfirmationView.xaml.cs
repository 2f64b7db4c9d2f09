/*
 * Code-behind for the order confirmation view: each time the view becomes visible, focus moves to
 * the send button, and Escape and Enter are routed to the view model's cancel and confirm
 * commands.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Key = System.Windows.Input.Key;

namespace caltaVan.UI.OptionChain.OrderConfirmation
{
    public partial class OptionChainOrderConfirmationView : UserControl
    {
        public OptionChainOrderConfirmationView()
        {
            InitializeComponent();
            IsVisibleChanged += OnIsVisibleChanged;
            PreviewKeyDown += OnPreviewKeyDown;
        }

        private void OnIsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                return;
            }

            // Queued at Input priority so focus is set after the visibility change and pending
            // layout work, not in the middle of the event.
            Dispatcher.BeginInvoke(new System.Action(FocusSendButton), System.Windows.Threading.DispatcherPriority.Input);
        }

        private void FocusSendButton()
        {
            SendOrderButton.Focus();
        }

        /// <summary>
        /// Preview handling tunnels, so keys arrive here before child controls. Escape cancels from
        /// anywhere, while Enter confirms only when focus is not on a Button, leaving a focused
        /// button to handle Enter itself.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (DataContext is not OptionChainOrderConfirmationViewModel vm)
            {
                return;
            }

            if (e.Key == Key.Escape)
            {
                vm.CancelCommand.Execute(null);
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Enter && Keyboard.FocusedElement is not Button)
            {
                vm.ConfirmCommand.Execute(null);
                e.Handled = true;
            }
        }
    }
}
