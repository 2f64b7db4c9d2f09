/*
 * Shows a modal dialog that asks for an email verification code and passes it to an async delegate
 * supplied by the caller. The dialog closes with a true result only when that delegate reports
 * LoginStatus.Success. The confirm button is disabled while the call is awaited, and pressing
 * Enter in the code box goes through the same click path. On failure the user sees a fixed
 * message, while the delegate's message or the exception goes only to the log.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BaseUtils;
using RalvoLio.Models.Login;

namespace caltaVan.UI.Connection
{
    public partial class IpValidationWindow : Window
    {
        /// <summary>
        /// Receives the trimmed code and returns a status plus a message that is logged but never
        /// shown to the user.
        /// </summary>
        private readonly Func<string, Task<(LoginStatus Status, string Message)>> _submitCode;

        public IpValidationWindow(Func<string, Task<(LoginStatus Status, string Message)>> submitCode)
        {
            InitializeComponent();
            _submitCode = submitCode ?? throw new ArgumentNullException(nameof(submitCode));
        }

        /// <summary>
        /// Clearing the error first also collapses the error text until a new message is set.
        /// </summary>
        private async void ConfirmButton_OnClick(object sender, RoutedEventArgs e)
        {
            SetError(string.Empty);

            var code = EmailCodeText.Text?.Trim() ?? string.Empty;
            if (string.IsNullOrEmpty(code))
            {
                SetError("Please enter the email verification code.");
                return;
            }

            ConfirmButton.IsEnabled = false;

            try
            {
                // ConfigureAwait(true) resumes on the captured UI context, which the DialogResult
                // and control updates that follow need.
                var result = await _submitCode(code).ConfigureAwait(true);
                if (result.Status == LoginStatus.Success)
                {
                    DialogResult = true;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(result.Message))
                    {
                        Logging.Log("IpValidationWindow", "VerifyCode", result.Message, true);
                    }

                    SetError("Verification code is invalid. Please try again.");
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                SetError("Unable to verify code. Please try again.");
            }
            finally
            {
                // Re-enabled on every path, including exceptions, so the user can try again.
                ConfirmButton.IsEnabled = true;
            }
        }

        private void EmailCodeText_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
            {
                return;
            }

            if (ConfirmButton.IsEnabled)
            {
                // Enter only submits while the button is enabled, so nothing more happens while a
                // submission is pending, and the key is marked handled either way.
                ConfirmButton_OnClick(sender, new RoutedEventArgs());
            }

            e.Handled = true;
        }

        private void SetError(string message)
        {
            ErrorText.Text = message;
            ErrorText.Visibility = string.IsNullOrEmpty(message) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void EmailCodeText_OnTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void EmailCodeText_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void EmailCodeText_OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
    }
}
