using System;
using System.Linq;
using System.Windows.Forms;

using caltaVan.Forms;

namespace caltaVan.UI.CybeVio
{
    /// <summary>
    /// Lists the saved indicator sets of the indicator manager. Opened for the current chart, OK
    /// picks the selected set to apply (a double click does the same); otherwise the list is only
    /// shown.
    /// </summary>
    public class ManageIndicatorSetsForm : BaseForm
    {
        private readonly ListBox _listSets = new ListBox { Left = 12, Top = 12, Width = 256, Height = 200 };
        private readonly Button _buttonOK = new Button { Text = "Apply", Left = 112, Top = 222, Width = 75, DialogResult = DialogResult.OK, Enabled = false };

        public ManageIndicatorSetsForm(bool setForCurrentChart)
        {
            Text = "Indicator Sets";
            var indicatorManager = ServicesUtils.ServiceForView<IndicatorManager.IndicatorManager>();
            _listSets.Items.AddRange(indicatorManager.AvailableSets.Cast<object>().ToArray());

            var buttonClose = new Button { Text = setForCurrentChart ? "Cancel" : "Close", Left = 193, Top = 222, Width = 75, DialogResult = DialogResult.Cancel };
            _buttonOK.Visible = setForCurrentChart;
            _listSets.SelectedIndexChanged += (s, e) => _buttonOK.Enabled = _listSets.SelectedItem != null;
            _listSets.DoubleClick += (s, e) =>
            {
                if (setForCurrentChart && _listSets.SelectedItem != null)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };

            BaseForm_Fill_Panel.ClientArea.Controls.AddRange(new Control[] { _listSets, _buttonOK, buttonClose });
            AcceptButton = _buttonOK;
            CancelButton = buttonClose;
            StartPosition = FormStartPosition.CenterParent;
            SetZPFormSize(new System.Drawing.Size(290, 290));
        }

        /// <summary>The set chosen in the list; empty when none is.</summary>
        public string SelectedSetName => _listSets.SelectedItem as string ?? string.Empty;
    }
}
