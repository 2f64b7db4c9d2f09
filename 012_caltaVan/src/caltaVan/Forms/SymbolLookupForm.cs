/*
 * Asks the user for a ticker symbol. The window opens at a short height, and the Search button
 * toggles a taller layout that shows the lookup group. OK, or Enter in the symbol box, checks the
 * input, stores it in SymbolName, clears IsCanceled and closes the form. Callers read both
 * properties after the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;

namespace caltaVan.Forms
{
    public partial class SymbolLookupForm : Form
    {
        public bool IsCanceled
        {
            get { return isCanceled; }
            set { isCanceled = value; }
        }

        public string SymbolName { get; set; }

        private bool expanded;
        /// <summary>
        /// Starts true, so every way of closing except a valid OK reports a cancel, including the
        /// Cancel button and the window's close box.
        /// </summary>
        private bool isCanceled = true;

        public SymbolLookupForm()
        {
            InitializeComponent();
            this.expanded = false;
            // The 210-pixel height cuts the window off below the button row at y=140. This hides
            // the lookup group at y=184, matching expanded being false.
            this.Size = new System.Drawing.Size(480, 210);
        }

        private void uBtnSearch1_Click(object sender, EventArgs e)
        {
            this.expanded = !expanded;

            if (this.expanded)
            {
                this.Size = new System.Drawing.Size(480, 530);
                this.uBtnSearch1.Text = "Search <<";
                this.ugboxSymbolLookup.Visible = true;
                // Each expansion resets the choice to company-name search, and ValueChanged then
                // updates the criteria label.
                this.uOptionSet.CheckedIndex = 0;
            }
            else
            {
                this.Size = new System.Drawing.Size(480, 210);
                this.uBtnSearch1.Text = "Search >>";
                this.ugboxSymbolLookup.Visible = false;
            }
        }

        private void uOptionSet_ValueChanged(object sender, EventArgs e)
        {
            if (this.uOptionSet.CheckedIndex == 0)
                this.uLblEnterCriteria.Text = "Enter Partial Company Name";
            else
                this.uLblEnterCriteria.Text = "Enter Partial Symbol";
        }

        private void uBtnCancel_Click(object sender, EventArgs e)
        {
            // Close no matter what
            this.Close();
        }
        private void uBtnOk_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(this.utedSymbol.Text.Trim()))
            {
                // Whitespace-only input is rejected above; " msft " is stored as "MSFT".
                this.SymbolName = this.utedSymbol.Text.Trim().ToUpper();
                this.isCanceled = false;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please enter the symbol!");
            }
        }

        private void utedSymbol_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Null arguments are fine here because the OK handler never reads sender or e.
                uBtnOk_Click(null, null);
            }
        }

    }
}
