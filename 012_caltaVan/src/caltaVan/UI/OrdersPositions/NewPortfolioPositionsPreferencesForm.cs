using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinEditors;
using caltaVan.Forms;

namespace caltaVan.UI.OrdersPositions
{
    /// <summary>
    /// Preferences control for the New Portfolio Positions View
    /// </summary>
    public class NewPortfolioPositionsPreferencesForm : PreferencesHostedControl
    {
        private readonly Action _applyPreferences;
        private System.ComponentModel.IContainer components = null;
        private UltraCheckEditor cbShowAggregated;

        /// <summary>
        /// Gets or sets whether to show aggregated positions (Total Summary)
        /// </summary>
        public bool ShowAggregatedPositions
        {
            // The value lives only in the checkbox. There is no backing field, so it is unusable
            // before InitializeComponent has created the control.
            get { return cbShowAggregated.Checked; }
            set { cbShowAggregated.Checked = value; }
        }

        public NewPortfolioPositionsPreferencesForm( Action applyPreferences )
        {
            // This must run first because ShowAggregatedPositions reads cbShowAggregated, which is
            // created here.
            InitializeComponent();
            _applyPreferences = applyPreferences;
        }

        /// <summary>
        /// Applies the preferences from the UI to the underlying preferences object
        /// </summary>
        public override void Apply()
        {
            // A null callback makes Apply do nothing rather than throw.
            _applyPreferences?.Invoke();
        }

        protected override void Dispose( bool disposing )
        {
            // components stays null unless the designer adds non-visual components, hence the
            // check.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbShowAggregated = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.cbShowAggregated)).BeginInit();
            this.SuspendLayout();
            // 
            // cbShowAggregated
            // 
            this.cbShowAggregated.Location = new System.Drawing.Point(3, 3);
            this.cbShowAggregated.Name = "cbShowAggregated";
            this.cbShowAggregated.Size = new System.Drawing.Size(173, 20);
            this.cbShowAggregated.TabIndex = 0;
            this.cbShowAggregated.Text = "Show Aggregated Positions";
            // 
            // NewPortfolioPositionsPreferencesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbShowAggregated);
            this.Name = "NewPortfolioPositionsPreferencesForm";
            this.Size = new System.Drawing.Size(179, 54);
            ((System.ComponentModel.ISupportInitialize)(this.cbShowAggregated)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
