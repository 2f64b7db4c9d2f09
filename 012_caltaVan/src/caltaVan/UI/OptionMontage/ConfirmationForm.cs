/*
 * Shows an order confirmation dialog: a read-only two-column grid of order properties, Send/Cancel
 * buttons, two checkboxes and a cost link, all driven by a ConfirmationViewModel. Setting
 * DataContext, or the base class raising OnDataContextChanged, runs BindToDataContext, which
 * rebinds the checkboxes, fills the grid and picks the caption. On Load, AdjustSizing fits the
 * form height to the rows. When the grid becomes visible, the label column is formatted.
 * OnAfterSetColorsOnControls reads _dataContext, so a context must be assigned before that hook
 * runs.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseUtils.Markets;
using caltaVan.Forms;
using caltaVan.UI.OptionsMontage;

namespace caltaVan.UI.OptionMontage
{
    public partial class ConfirmationForm : BaseForm
    {
        private const string MultiLegCaption = "Multi-Leg Order Confirmation";
        private const string SingleLegCaption = "Option Order Confirmation";
        
        private ConfirmationViewModel _dataContext;
        private const int LabelsColumnWidth = 145;

        /// <summary>
        /// Turning off AutoGenerateColumns keeps only the designer's Label and Content columns,
        /// which bind to each item's Text and Content properties.
        /// </summary>
        public ConfirmationForm()
        {
            InitializeComponent();
            SetZPFormSize(new Size(568, 400));
            _orderParametersView.AutoGenerateColumns = false;
            _costBreakdownOptions.LinkClicked += OnLinkClicked;
        }

        private void ConfirmationForm_Load(object sender, EventArgs e)
        {
            AdjustSizing();
        }

        /// <summary>
        /// The setter rebinds only when a different instance is assigned, so assigning the current
        /// context again does nothing.
        /// </summary>
        internal ConfirmationViewModel DataContext
        {
            get { return _dataContext; }
            set
            {
                if (_dataContext != value)
                {
                    _dataContext = value;
                    BindToDataContext();
                }
            }
        }

        protected override void OnDataContextChanged(EventArgs e)
        {
            base.OnDataContextChanged(e);
            BindToDataContext();
        }

        /// <summary>
        /// Each call replaces the earlier bindings and expects a non-null
        /// context. Order, EstimatedFees and ConfirmationProperties are dereferenced directly.
        /// </summary>
        private void BindToDataContext()
        {
            _disableConfirmationCheckBox.DataBindings.Clear();
            _overrideRiskChecksCheckBox.DataBindings.Clear();
            // The Checked bindings use OnPropertyChanged, so each click is written to the view
            // model at once rather than on validation.
            _disableConfirmationCheckBox.DataBindings.Add("Visible", DataContext, "CanDisableConfirmation");
            _disableConfirmationCheckBox.DataBindings.Add("Checked", DataContext, "IsConfirmationDisabled", false, DataSourceUpdateMode.OnPropertyChanged);
            _overrideRiskChecksCheckBox.DataBindings.Add("Visible", DataContext, "CanAllowManualRiskOverride");
            _overrideRiskChecksCheckBox.DataBindings.Add("Checked", DataContext, "OverrideRiskChecks", false, DataSourceUpdateMode.OnPropertyChanged);
            _orderParametersView.DataSource = _dataContext.ConfirmationProperties;
            
            // Option gives the single-leg caption and MultiLeg the multi-leg caption; any other
            // security type gets the equity caption.
            Text = _dataContext.Order.SecurityType switch
            {
                SecurityType.Option => SingleLegCaption,
                SecurityType.MultiLeg => MultiLegCaption,
                _ => "Equity Order Confirmation",
            };

            // A null or empty analysis URL hides the Cost Breakdown link.
            if (string.IsNullOrEmpty(_dataContext.EstimatedFees.TransactionCostAnalysisUrl))
            {
                _costBreakdownOptions.Visible = false;
            }
        }

        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DataContext.DisplayTransactionCostAnalysis.Execute(null);
        }

        public override void OnAfterSetColorsOnControls()
        {
            base.OnAfterSetColorsOnControls();
            _orderParametersView.BackColor = BackColor;
            // Column 1 is Content; changing its cell template sets the style for cells created
            // after this point.
            _orderParametersView.Columns[1].CellTemplate.Style.Font = new Font(Font, FontStyle.Bold);
            _sendOrderButton.Appearance.BackColor = _dataContext.SendOrderBackGroundColor;
            _sendOrderButton.Appearance.ForeColor = _dataContext.SendOrderForeGroundColor;
        }

        private void AdjustSizing()
        {
            _orderParametersView.ClearSelection();
            _orderParametersView.RowTemplate.MinimumHeight = 25;
            // The grid is made exactly as tall as its rows, so it never needs scrolling; for
            // example, four rows of 25 give 100.
            _orderParametersView.Height = _orderParametersView.Rows.Cast<DataGridViewRow>().Sum(row => row.Height);
            // This is the part of the form height outside the fill panel. If the form is 440 high
            // and the panel 400, padding is 40, and four 25-pixel rows give a client height of
            // 156.
            var padding = Size.Height - BaseForm_Fill_Panel.Height;
            var newSize = new Size(ClientSize.Width, _orderParametersView.Height + padding + 16);

            // ClientSize is assigned only when it changes, which avoids a needless resize and
            // layout pass.
            if (ClientSize != newSize)
            {
                ClientSize = new Size(ClientSize.Width, _orderParametersView.Height + padding + 16);
            }
        }

        private void _orderParametersView_VisibleChanged(object sender, EventArgs e)
        {
            _orderParametersView.Columns[0].Width = LabelsColumnWidth;
            const string defaultFontName = "Segoe UI";

            foreach (DataGridViewRow row in _orderParametersView.Rows)
            {
                // Every row must be bound to a ConfirmationElement, or this cast throws; the
                // label's alignment comes from its LabelObject.
                row.Cells[0].Style.Alignment = ((ConfirmationViewModel.ConfirmationElement)row.DataBoundItem).LabelObject.DisplayAlignment;
                row.Cells[0].Style.Font = new Font(defaultFontName, 9, FontStyle.Bold, GraphicsUnit.Point, 0);
            }
        }
    }
}
