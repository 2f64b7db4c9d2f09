using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalvoLio.RalreTor
{
    /// <summary>
    /// A chat transcript: each message shows its sender and time on one line and its text below,
    /// messages received on the left and sent ones on the right. Colours follow the control's own
    /// BackColor and ForeColor; OnAfterSetColorsOnControls applies them again after a theme change.
    /// </summary>
    public class ConversationControl : UserControl
    {
        private readonly RichTextBox _transcript;

        public ConversationControl()
        {
            _transcript = new RichTextBox
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                DetectUrls = true,
                ScrollBars = RichTextBoxScrollBars.Vertical
            };
            Controls.Add(_transcript);
            OnAfterSetColorsOnControls();
        }

        public void AddMessage(string from, DateTime time, string message, bool received)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => AddMessage(from, time, message, received)));
                return;
            }

            var alignment = received ? HorizontalAlignment.Left : HorizontalAlignment.Right;
            if (_transcript.TextLength > 0)
                _transcript.AppendText(Environment.NewLine);

            _transcript.SelectionStart = _transcript.TextLength;
            _transcript.SelectionAlignment = alignment;
            _transcript.SelectionFont = new Font(Font, FontStyle.Bold);
            _transcript.SelectionColor = ForeColor;
            _transcript.AppendText($"{from}  {time:HH:mm:ss}{Environment.NewLine}");

            _transcript.SelectionStart = _transcript.TextLength;
            _transcript.SelectionAlignment = alignment;
            _transcript.SelectionFont = Font;
            _transcript.SelectionColor = ForeColor;
            _transcript.AppendText((message ?? string.Empty) + Environment.NewLine);

            _transcript.SelectionStart = _transcript.TextLength;
            _transcript.ScrollToCaret();
        }

        /// <summary>
        /// Takes on the colours the application has just set on this control.
        /// </summary>
        public void OnAfterSetColorsOnControls()
        {
            _transcript.BackColor = BackColor;
            _transcript.ForeColor = ForeColor;
            _transcript.SelectAll();
            _transcript.SelectionColor = ForeColor;
            _transcript.Select(_transcript.TextLength, 0);
        }
    }
}
