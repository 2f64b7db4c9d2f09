/*
 * Prompts for a new workspace name, starting from the current one. Only the OK button sets
 * Confirmed, so Escape, Cancel or closing the window leave it false; the caller reads Confirmed
 * and WorkspaceName after the window closes.
 */
using System.Windows;
using System.Windows.Input;

namespace caltaVan.UI.MainWindow
{
    /// <summary>Inline workspace rename dialog styled as an app window.</summary>
    public partial class RenameWorkspaceWindow : Window
    {
        public RenameWorkspaceWindow(string currentName)
        {
            InitializeComponent();
            NameBox.Text = currentName;
            Loaded += OnLoaded;
            PreviewKeyDown += OnPreviewKeyDown;
        }

        /// <summary>
        /// Returns the text box contents as typed, without trimming.
        /// </summary>
        public string WorkspaceName => NameBox.Text;
        public bool Confirmed { get; private set; }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so focus and select-all run on the first load only.
            Loaded -= OnLoaded;
            NameBox.Focus();
            NameBox.SelectAll();
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
            {
                return;
            }

            // Handled in the preview phase so the Escape press stops before the text box handles
            // it.
            e.Handled = true;
            Close();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Confirmed = true;
            Close();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e) => Close();
    }
}
