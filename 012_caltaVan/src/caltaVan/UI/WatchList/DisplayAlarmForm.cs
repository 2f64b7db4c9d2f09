using System.Windows.Forms;

namespace caltaVan.UI.WatchList
{
    /// <summary>
    /// WinForms alarm pop-up: the symbol, which limit was hit, the alarm limit and the price that
    /// hit it, one line each.
    /// </summary>
    public class DisplayAlarmForm : Form
    {
        private readonly Label _text = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public DisplayAlarmForm()
        {
            Text = "Alarm";
            Width = 260;
            Height = 150;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(_text);
            Load += (_, _) => _text.Text = $"{Symbol}\n{AlarmType}\nAlarm Limit: {AlarmLimit}\n{TrigerType} {LastPrice}";
        }

        public string Symbol { get; set; }
        public string LastPrice { get; set; }
        public string AlarmLimit { get; set; }
        public string AlarmType { get; set; }
        public string TrigerType { get; set; }
    }
}
