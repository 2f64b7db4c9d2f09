/*
 * A small WPF dialog that reports the user's choice through Result: true for the "Yes" button,
 * false for "No", and null for any other button or for the Enter key. Callers read Result after
 * the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.UI.Main
{
    /// <summary>
    /// Interaction logic for CloseDialog.xaml
    /// </summary>
    public partial class CloseDialog : Window
    {
        public CloseDialog()
        {
            InitializeComponent();
            // PreviewKeyDown tunnels from the window down to the focused element, so Enter is
            // caught here before any focused button can act on it.
            PreviewKeyDown += OnPreviewKeyDown;
        }

        public bool? Result
        {
            get;
            private set;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;

            // The key is marked handled so that Enter closes the window with a null Result and
            // does not also click a button.
            e.Handled = true;
            this.Result = null;
            this.Close();
        }

        private void Button_OnClick(object sender, RoutedEventArgs e)
        {
            // Buttons are told apart by their Content text, so the mapping breaks if a caption
            // changes. A non-string Content falls to the null case.
            switch(((Button)sender).Content as String)
            {
                case "Yes" :
                    this.Result = true;
                    break;
                case "No":
                    this.Result = false;
                    break;
                default:
                    this.Result = null;
                    break;
            }
            this.Close();
        }
    }
}
