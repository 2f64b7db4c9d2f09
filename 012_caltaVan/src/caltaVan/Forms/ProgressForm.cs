/*
 * Top-most progress window that shows a caption given at construction and lets callers read and
 * set its bar's value.
 */
using System;
using System.Windows.Forms;

namespace caltaVan.Forms
{
    public partial class ProgressForm : Form
    {
        public ProgressForm(string info)
        {
            InitializeComponent();
            this.info = info;
        }

        string info;
        private void ProgressForm_Load(object sender, EventArgs e)
        {
            // The caption is kept in a field and only copied to the label when the form loads.
            lblInfo.Text = info;
            TopMost = true;
        }

        public int ProgressPercentage
        {
            get { return progressBarMain.Value; }
            set { progressBarMain.Value = value; }
        }
    }
}
