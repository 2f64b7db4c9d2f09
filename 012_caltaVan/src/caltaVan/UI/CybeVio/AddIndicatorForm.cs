using System;
using System.Windows.Forms;

using caltaVan.Forms;

namespace caltaVan.UI.CybeVio
{
    /// <summary>
    /// Asks for the name under which the chart's current indicators are saved as a set. OK is
    /// enabled only for a name that is not blank; the name is given back trimmed.
    /// </summary>
    public class AddIndicatorForm : BaseForm
    {
        private readonly TextBox _textName = new TextBox { Left = 12, Top = 30, Width = 236 };
        private readonly Button _buttonOK = new Button { Text = "OK", Left = 92, Top = 64, Width = 75, DialogResult = DialogResult.OK, Enabled = false };

        public AddIndicatorForm()
        {
            Text = "Save Indicator Set";
            var label = new Label { Text = "Indicator set name:", Left = 12, Top = 10, AutoSize = true };
            var buttonCancel = new Button { Text = "Cancel", Left = 173, Top = 64, Width = 75, DialogResult = DialogResult.Cancel };
            _textName.TextChanged += (s, e) => _buttonOK.Enabled = !string.IsNullOrWhiteSpace(_textName.Text);

            BaseForm_Fill_Panel.ClientArea.Controls.AddRange(new Control[] { label, _textName, _buttonOK, buttonCancel });
            AcceptButton = _buttonOK;
            CancelButton = buttonCancel;
            StartPosition = FormStartPosition.CenterParent;
            SetZPFormSize(new System.Drawing.Size(270, 130));
        }

        public string SetName => _textName.Text.Trim();
    }
}
