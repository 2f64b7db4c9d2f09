/*
 * Shows help text beside an info icon and sizes itself to fit the text. Setting HelpTextPseudoHtml
 * puts the text into the formatted label and derives the table and control heights from the
 * label's height. OnLoad and later label text changes reset the control height to the table
 * height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinGrid;
using RalvoLio.Controls;

namespace caltaVan.UserControls
{
    public partial class HelpTextUserControl : UserControl
    {
        private const int HeightPad = 35;
        private string _helpTextPseudoHtml = null;
        public string HelpTextPseudoHtml
        {
            get { return this._helpTextPseudoHtml; }
            set
            {
                this.AutoSize = false;
                this.Dock = DockStyle.None;
                _helpTextPseudoHtml = value;
                this.instructionsLabel.Value = value;
                this.tlpMain.Height = this.instructionsLabel.Height;
                // The row is never shorter than 20. A 12 px label gives a row of 20, a table of 40
                // and a control of 40 + 35 - 20 = 55. A 100 px label gives 100, 120 and 135.
                this.tlpMain.RowStyles[0].Height = this.instructionsLabel.Height > 20 ? this.instructionsLabel.Height : 20;
                this.tlpMain.Height = (int)tlpMain.RowStyles[0].Height + 20;
                this.Height = this.tlpMain.Height + HeightPad - 20;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.Height = tlpMain.Height;
        }
        public HelpTextUserControl()
        {
            this.InitializeComponent();

            this.InfoIcon.BackColor = System.Drawing.Color.Transparent;
        }

        private void instructionsLabel_TextChanged(object sender, EventArgs e)
        {
            this.Height = this.tlpMain.Height;
        }

        public void SetColorsOnControls()
        {
            this.BackColor = GlobalOptions.PanelsColor;
        }

        public Size RenderedSize => new Size(instructionsLabel.Size.Width, instructionsLabel.Size.Height + 10);
    }
}
