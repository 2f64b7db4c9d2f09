/*
 * Collects a six-digit second-factor code and a remember-device choice from a bound view model and
 * exposes them through Result. Typed input is filtered to digits. A Ctrl+V paste is blocked unless
 * the trimmed clipboard text is one to six digits. Confirm strips spaces and requires exactly six
 * digits, while Cancel records an empty result marked as not entered.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.UI.Connection
{
    /// <summary>
    /// Interaction logic for TwoFactorAuthenticationWindow.xaml
    /// </summary>
    public partial class TwoFactorAuthenticationWindow : Window
    {
        /// <summary>
        /// Accepts one to six digits so that partial input matches, and confirm adds the check for
        /// exactly six.
        /// </summary>
        private const string SecurityCodePattern = "^[0-9]{1,6}$";

        private static readonly Regex SecurityCodeRegex = new Regex(SecurityCodePattern, RegexOptions.Compiled);

        public TwoFactorAuthenticationWindow()
        {
            InitializeComponent();
            DataContext = new TwoFactorAuthenticationWindowViewModel();
        }

        public TwoFactorReturn Result { get; private set; }

        private TwoFactorAuthenticationWindowViewModel ViewModel => (TwoFactorAuthenticationWindowViewModel)DataContext;

        private void ConfirmButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Spaces are removed after trimming, so "123 456" becomes "123456" and passes.
            var code = ViewModel.SecurityCode.Trim().Replace(" ", string.Empty);

            if (!SecurityCodeRegex.IsMatch(code) || code.Length != 6)
            {
                // An invalid code leaves the window open with no message and Result unchanged.
                return;
            }

            Result = new TwoFactorReturn
            {
                CodeEntered = true,
                Code = code,
                RememberDevice = ViewModel.RememberDevice
            };

            DialogResult = true;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Result = new TwoFactorReturn
            {
                CodeEntered = false,
                Code = string.Empty,
                RememberDevice = false
            };

            DialogResult = false;
        }

        private void SecurityCodeBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the first character of the composed text is checked.
            e.Handled = !char.IsDigit(e.Text[0]);
        }

        private void SecurityCodeBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The paste is blocked when the clipboard text fails the pattern; inner spaces, as in
            // "123 456", fail it.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                var clipboardText = Clipboard.GetText().Trim();
                if (!SecurityCodeRegex.IsMatch(clipboardText))
                {
                    e.Handled = true;
                }
            }
        }

        private void HelpLink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
