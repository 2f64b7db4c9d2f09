/*
 * A preferences page with two checkboxes whose properties read and write the check state directly.
 * Apply stores nothing itself and only runs the callback given to the constructor.
 */
using System;
using System.ComponentModel;
using Infragistics.Win;
using caltaVan.Forms;

namespace caltaVan.UI.News
{
    public class NewsPreferencesForm : PreferencesHostedControl
    {
        private readonly Action                          _applyPreferences;
        private          IContainer                      components;
        private          Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWrapHeadlines;
        private          Infragistics.Win.UltraWinEditors.UltraCheckEditor cbIgnore;

        public NewsPreferencesForm(Action applyPreferences)
        {
            // Builds the checkboxes, which start checked, before any property can reach them.
            InitializeComponent();
            _applyPreferences = applyPreferences;
        }

        public bool WrapHeadlines
        {
            get => cbWrapHeadlines.Checked;
            set => cbWrapHeadlines.Checked = value;
        }

        public bool IgnoreHeadlines
        {
            get => cbIgnore.Checked;
            set => cbIgnore.Checked = value;
        }

        /// <summary>
        /// If no callback was passed, Apply does nothing.
        /// </summary>
        public override void Apply() => _applyPreferences?.Invoke();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both boxes default to checked, so both preferences read true until a caller sets them.
        /// </summary>
        private void InitializeComponent()
        {
            cbWrapHeadlines = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            cbIgnore        = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((ISupportInitialize)(cbWrapHeadlines)).BeginInit();
            ((ISupportInitialize)(cbIgnore)).BeginInit();
            SuspendLayout();
            //
            // cbWrapHeadlines
            //
            cbWrapHeadlines.Checked   = true;
            cbWrapHeadlines.CheckState = System.Windows.Forms.CheckState.Checked;
            cbWrapHeadlines.Location  = new System.Drawing.Point(4, 5);
            cbWrapHeadlines.Margin    = new System.Windows.Forms.Padding(4, 5, 4, 5);
            cbWrapHeadlines.Name      = "cbWrapHeadlines";
            cbWrapHeadlines.Size      = new System.Drawing.Size(260, 31);
            cbWrapHeadlines.TabIndex  = 1;
            cbWrapHeadlines.Text      = "Wrap Headlines";
            //
            // cbIgnore
            //
            cbIgnore.Checked    = true;
            cbIgnore.CheckState = System.Windows.Forms.CheckState.Checked;
            cbIgnore.Location   = new System.Drawing.Point(4, 46);
            cbIgnore.Margin     = new System.Windows.Forms.Padding(4, 5, 4, 5);
            cbIgnore.Name       = "cbIgnore";
            cbIgnore.Size       = new System.Drawing.Size(331, 42);
            cbIgnore.TabIndex   = 2;
            cbIgnore.Text       = "Exclude headlines without ticker symbols";
            //
            // NewsPreferencesForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(cbIgnore);
            Controls.Add(cbWrapHeadlines);
            Name = "NewsPreferencesForm";
            Size = new System.Drawing.Size(350, 93);
            ((ISupportInitialize)(cbWrapHeadlines)).EndInit();
            ((ISupportInitialize)(cbIgnore)).EndInit();
            ResumeLayout(false);
        }
    }
}
