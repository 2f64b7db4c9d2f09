/*
 * Modal dialog that collects a multi-factor security code and a remember-device choice. Confirm
 * copies the cleaned code and the check box state into public properties and sets an OK result,
 * while Cancel sets a Cancel result. A KeyDown handler filters keystrokes and pastes so the text
 * box takes only digits and editing keys. Input is capped at six characters, counting any
 * selection that new input would replace.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DraleNex.UI.Connection
{
    public partial class TwoFactorAuthenticationForm
    {
        private const int MaxLength = 6;

        /// <summary>
        /// Matches one to six ASCII digits only; it is used to vet clipboard text before a paste.
        /// </summary>
        private const string RegexPattern = @"^[0-9]{1,6}$";

        public string SecurityCode { get; set; }
        public bool RememberDevice { get; set; }

        public TwoFactorAuthenticationForm()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Inner spaces are removed too, so a pasted "123 456" yields "123456".
            SecurityCode = tbSecurityCode.Text.Trim().Replace(" ", "");
            RememberDevice = cbxRemember.Checked;
            DialogResult = DialogResult.OK;
        }
        
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void tbSecurityCode_KeyPress(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter submits the dialog as if Confirm were clicked.
                btnOk.PerformClick();
            }

            // prevent shift combinations
            else if (e.Modifiers == Keys.Shift)
            {
                // Any Shift combination is dropped, which blocks the shifted symbols on the digit
                // row.
                e.SuppressKeyPress = true;
            }

            // ctrl+c
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C)
            {
                // allow copy
            }

            // ctrl+v
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
            {
                var regex = new Regex(RegexPattern);

                var clipboardText = Clipboard.GetText().Trim();

                // Non-digit clipboard text is suppressed, and the length check below still runs
                // afterwards.
                if (!Regex.Match(clipboardText, RegexPattern).Success)
                {
                    e.SuppressKeyPress = true;
                }

                // Pasted text replaces the selection. With "12345" and two characters selected the
                // current length counts as 3, so a four-digit paste gives 7 > 6 and is blocked.
                if (CurrentLengthMinusSelection + clipboardText.Length > MaxLength)
                {
                    e.SuppressKeyPress = true;
                    return;
                }
            }

            // has max length and value is not a delete or backspace
            else if (CurrentLengthMinusSelection >= MaxLength)
            {
                // allow further input if it is a delete or backspace (since we might need to delete the selection)
                if (e.KeyCode == Keys.Back ||
                    e.KeyCode == Keys.Delete ||
                    e.KeyCode == Keys.Tab ||
                    e.KeyCode == Keys.Control)
                {
                    // These keys are explicitly left unsuppressed so deleting or tabbing still
                    // works once six characters are present.
                    e.SuppressKeyPress = false;
                }

                else
                {
                    // suppress key input
                    e.SuppressKeyPress = true;
                }
            }

            // prevent alpha characters and symbols
            else
            {
                // Below the cap, top-row and numeric-keypad digits plus Delete, Tab and Backspace
                // pass, and any other key is suppressed.
                switch (e.KeyCode)
                {
                    case Keys.D0:
                    case Keys.D1:
                    case Keys.D2:
                    case Keys.D3:
                    case Keys.D4:
                    case Keys.D5:
                    case Keys.D6:
                    case Keys.D7:
                    case Keys.D8:
                    case Keys.D9:

                    case Keys.NumPad0:
                    case Keys.NumPad1:
                    case Keys.NumPad2:
                    case Keys.NumPad3:
                    case Keys.NumPad4:
                    case Keys.NumPad5:
                    case Keys.NumPad6:
                    case Keys.NumPad7:
                    case Keys.NumPad8:
                    case Keys.NumPad9:

                    case Keys.Delete:

                    case Keys.Tab:

                    case Keys.Back:
                        break;

                    default:
                        // control key
                        if (e.KeyCode == Keys.Control)
                        {
                            break;
                        }

                        // cannot enter any other keys
                        e.SuppressKeyPress = true;
                        break;
                }
            }
        }

        /// <summary>
        /// This is the length the text would have if the selection were replaced. Six characters
        /// with all of them selected gives 0, so new input is allowed.
        /// </summary>
        private int CurrentLengthMinusSelection => tbSecurityCode.Text.Length - tbSecurityCode.SelectionLength;
    }
}
