using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    /// <summary>
    /// Interaction logic for HotKeyDeckManagerView.xaml
    /// </summary>
    public partial class HotKeyDeckManagerView : UserControl
    {
        public HotKeyDeckManagerView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Handlers are attached on Loaded, which can fire more than once, so the helper is
        /// expected to tolerate repeated calls.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            HotKeyDeckDragDrop.EnsureDeckTargetHandlers(TargetItems);
        }

        /// <summary>
        /// Opens the background color picker when its swatch is clicked.
        /// </summary>
        private void BackgroundColorSwatch_OnClick(object sender, MouseButtonEventArgs e)
        {
            BackgroundColorEdit.ShowPopup();
            // Marked handled so the mouse-up does not bubble further and close or retrigger the
            // picker.
            e.Handled = true;
        }
    }
}
