/*
 * Code-behind for the deck dialog. OK asks the bound view model to validate; on failure it shows
 * the error in a warning box and keeps the dialog open, otherwise it sets DialogResult true.
 * Cancel sets it false.
 */
using System.Windows;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    /// <summary>
    /// Create/rename/copy-a-HotKey-Deck dialog.
    /// </summary>
    public partial class HotKeyDeckEditDialog : Window
    {
        public HotKeyDeckEditDialog()
        {
            InitializeComponent();
        }

        private HotKeyDeckEditDialogViewModel ViewModel => DataContext as HotKeyDeckEditDialogViewModel;

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            // Without a bound view model, OK does nothing and the dialog stays open.
            if (ViewModel == null)
            {
                return;
            }
            if (!ViewModel.TryAccept(out string errorMessage))
            {
                MessageBox.Show(errorMessage, "Save Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
