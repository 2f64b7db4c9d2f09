/*
 * Shows a settings panel whose check boxes each turn one portfolio data item on or off. Callers
 * read and write these flags through boolean properties that map directly to each box's Checked
 * state, so the form keeps no separate copy of them. Apply runs the callback supplied at
 * construction, which leaves the owner to decide how the flags are used. The Options Cash Used box
 * is shown only when the back-office flag is set.
 */
using Infragistics.Win.Misc;
using caltaVan.Forms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace caltaVan.UI.OrdersPositions {
	public class PortfolioPreferencesForm : PreferencesHostedControl {
		#region Member Variables
		/// <summary>
		/// Runs when Apply is called; it may be null, in which case Apply does nothing.
		/// </summary>
		private readonly Action _applyPreferences;
		private IContainer components;
		private UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbEquityRatio;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbAccountValue;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbSharesTraded;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbDayTotal;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbDayRealized;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbDayUnrealized;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbEquityExposure;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbBuyingPower;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbOptionsCashUsed;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor _totalCommissionsVisbleEditor;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor _totalLocateCostsVisibleEditor;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor _marginDeficitVisibleEditor;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor _totalMarginReqVisibleEditor;
		#endregion // Member Variables

		#region Constructors
		public PortfolioPreferencesForm(Action applyPreferences, bool isBackOffice) {
			// This must run before any other line, because it creates the check boxes the next
			// lines and every property rely on.
			InitializeComponent();
			_applyPreferences = applyPreferences;
			// This only hides the box; OptionsCashUsedVisible still reads and writes its Checked
			// value while it is hidden.
			cbOptionsCashUsed.Visible = isBackOffice;
		}
		#endregion // Constructors

		#region Public Properties
		public bool DayUnrealizedVisible { get => cbDayUnrealized.Checked; set => cbDayUnrealized.Checked = value; }
		public bool DayRealizedVisible { get => cbDayRealized.Checked; set => cbDayRealized.Checked = value; }
		public bool DayTotalVisible { get => cbDayTotal.Checked; set => cbDayTotal.Checked = value; }
		public bool SharesTradedVisible { get => cbSharesTraded.Checked; set => cbSharesTraded.Checked = value; }
		public bool AccountValueVisible { get => cbAccountValue.Checked; set => cbAccountValue.Checked = value; }
		public bool EquityRatioVisible { get => cbEquityRatio.Checked; set => cbEquityRatio.Checked = value; }
		public bool BuyingPowerVisible { get => cbBuyingPower.Checked; set => cbBuyingPower.Checked = value; }
		public bool EquityExposureVisible { get => cbEquityExposure.Checked; set => cbEquityExposure.Checked = value; }
		public bool OptionsCashUsedVisible { get => cbOptionsCashUsed.Checked; set => cbOptionsCashUsed.Checked = value; }
		public bool TotalLocateCostsVisible { get => _totalLocateCostsVisibleEditor.Checked; set => _totalLocateCostsVisibleEditor.Checked = value; }
		public bool TotalCommissionsVisible { get => _totalCommissionsVisbleEditor.Checked; set => _totalCommissionsVisbleEditor.Checked = value; }
		public bool TotalMarginReqVisible { get => _totalMarginReqVisibleEditor.Checked; set => _totalMarginReqVisibleEditor.Checked = value; }
		public bool MarginDeficitVisible { get => _marginDeficitVisibleEditor.Checked; set => _marginDeficitVisibleEditor.Checked = value; }
		#endregion // Public Properties

		#region Overridables
		/// <summary>
		/// The null-conditional call makes Apply a no-op when no callback was given.
		/// </summary>
		public override void Apply() => _applyPreferences?.Invoke();
		#endregion // Overridables

		#region Dispose
		protected override void Dispose(bool disposing) {
			// Designer components are released only on an explicit dispose, but the base class is
			// disposed in every case.
			if (disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion // Dispose

		#region Component Designer generated code

		/// <summary>
		/// Init and layout are suspended while properties are set and resumed at the end, so layout
		/// runs once. Tab indexes 0 to 12 follow the boxes' top-to-bottom positions, from 22 to
		/// 364.
		/// </summary>
		private void InitializeComponent() {
			ultraGroupBox1 = new UltraGroupBox();
			_totalCommissionsVisbleEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			_totalLocateCostsVisibleEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbOptionsCashUsed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbEquityExposure = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbBuyingPower = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbEquityRatio = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbAccountValue = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbSharesTraded = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbDayTotal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbDayRealized = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			cbDayUnrealized = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			_marginDeficitVisibleEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			_totalMarginReqVisibleEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			((ISupportInitialize)ultraGroupBox1).BeginInit();
			ultraGroupBox1.SuspendLayout();
			((ISupportInitialize)_totalCommissionsVisbleEditor).BeginInit();
			((ISupportInitialize)_totalLocateCostsVisibleEditor).BeginInit();
			((ISupportInitialize)cbOptionsCashUsed).BeginInit();
			((ISupportInitialize)cbEquityExposure).BeginInit();
			((ISupportInitialize)cbBuyingPower).BeginInit();
			((ISupportInitialize)cbEquityRatio).BeginInit();
			((ISupportInitialize)cbAccountValue).BeginInit();
			((ISupportInitialize)cbSharesTraded).BeginInit();
			((ISupportInitialize)cbDayTotal).BeginInit();
			((ISupportInitialize)cbDayRealized).BeginInit();
			((ISupportInitialize)cbDayUnrealized).BeginInit();
			((ISupportInitialize)_marginDeficitVisibleEditor).BeginInit();
			((ISupportInitialize)_totalMarginReqVisibleEditor).BeginInit();
			SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			ultraGroupBox1.Controls.Add(_marginDeficitVisibleEditor);
			ultraGroupBox1.Controls.Add(_totalMarginReqVisibleEditor);
			ultraGroupBox1.Controls.Add(_totalCommissionsVisbleEditor);
			ultraGroupBox1.Controls.Add(_totalLocateCostsVisibleEditor);
			ultraGroupBox1.Controls.Add(cbOptionsCashUsed);
			ultraGroupBox1.Controls.Add(cbEquityExposure);
			ultraGroupBox1.Controls.Add(cbBuyingPower);
			ultraGroupBox1.Controls.Add(cbEquityRatio);
			ultraGroupBox1.Controls.Add(cbAccountValue);
			ultraGroupBox1.Controls.Add(cbSharesTraded);
			ultraGroupBox1.Controls.Add(cbDayTotal);
			ultraGroupBox1.Controls.Add(cbDayRealized);
			ultraGroupBox1.Controls.Add(cbDayUnrealized);
			ultraGroupBox1.Location = new System.Drawing.Point(15, 15);
			ultraGroupBox1.Margin = new Padding(4, 3, 4, 3);
			ultraGroupBox1.Name = "ultraGroupBox1";
			ultraGroupBox1.Size = new System.Drawing.Size(204, 389);
			ultraGroupBox1.TabIndex = 0;
			ultraGroupBox1.Text = "Visible Data";
			// 
			// _totalCommissionsVisbleEditor
			// 
			_totalCommissionsVisbleEditor.Location = new System.Drawing.Point(7, 312);
			_totalCommissionsVisbleEditor.Margin = new Padding(4, 3, 4, 3);
			_totalCommissionsVisbleEditor.Name = "_totalCommissionsVisbleEditor";
			_totalCommissionsVisbleEditor.Size = new System.Drawing.Size(190, 20);
			_totalCommissionsVisbleEditor.TabIndex = 10;
			_totalCommissionsVisbleEditor.Text = "Total Commissions";
			// 
			// _totalLocateCostsVisibleEditor
			// 
			_totalLocateCostsVisibleEditor.Location = new System.Drawing.Point(7, 286);
			_totalLocateCostsVisibleEditor.Margin = new Padding(4, 3, 4, 3);
			_totalLocateCostsVisibleEditor.Name = "_totalLocateCostsVisibleEditor";
			_totalLocateCostsVisibleEditor.Size = new System.Drawing.Size(190, 20);
			_totalLocateCostsVisibleEditor.TabIndex = 9;
			_totalLocateCostsVisibleEditor.Text = "Total Locate Costs";
			// 
			// cbOptionsCashUsed
			// 
			cbOptionsCashUsed.Location = new System.Drawing.Point(7, 260);
			cbOptionsCashUsed.Margin = new Padding(4, 3, 4, 3);
			cbOptionsCashUsed.Name = "cbOptionsCashUsed";
			cbOptionsCashUsed.Size = new System.Drawing.Size(190, 20);
			cbOptionsCashUsed.TabIndex = 8;
			cbOptionsCashUsed.Text = "Options Cash Used";
			// 
			// cbEquityExposure
			// 
			cbEquityExposure.Location = new System.Drawing.Point(7, 233);
			cbEquityExposure.Margin = new Padding(4, 3, 4, 3);
			cbEquityExposure.Name = "cbEquityExposure";
			cbEquityExposure.Size = new System.Drawing.Size(190, 20);
			cbEquityExposure.TabIndex = 7;
			cbEquityExposure.Text = "Equity Exposure";
			// 
			// cbBuyingPower
			// 
			cbBuyingPower.Location = new System.Drawing.Point(7, 203);
			cbBuyingPower.Margin = new Padding(4, 3, 4, 3);
			cbBuyingPower.Name = "cbBuyingPower";
			cbBuyingPower.Size = new System.Drawing.Size(190, 20);
			cbBuyingPower.TabIndex = 6;
			cbBuyingPower.Text = "Buying Power";
			// 
			// cbEquityRatio
			// 
			cbEquityRatio.Location = new System.Drawing.Point(7, 173);
			cbEquityRatio.Margin = new Padding(4, 3, 4, 3);
			cbEquityRatio.Name = "cbEquityRatio";
			cbEquityRatio.Size = new System.Drawing.Size(190, 20);
			cbEquityRatio.TabIndex = 5;
			cbEquityRatio.Text = "Equity Ratio";
			// 
			// cbAccountValue
			// 
			cbAccountValue.Location = new System.Drawing.Point(7, 143);
			cbAccountValue.Margin = new Padding(4, 3, 4, 3);
			cbAccountValue.Name = "cbAccountValue";
			cbAccountValue.Size = new System.Drawing.Size(190, 20);
			cbAccountValue.TabIndex = 4;
			cbAccountValue.Text = "Account Value";
			// 
			// cbSharesTraded
			// 
			cbSharesTraded.Location = new System.Drawing.Point(7, 113);
			cbSharesTraded.Margin = new Padding(4, 3, 4, 3);
			cbSharesTraded.Name = "cbSharesTraded";
			cbSharesTraded.Size = new System.Drawing.Size(190, 20);
			cbSharesTraded.TabIndex = 3;
			cbSharesTraded.Text = "Shares Traded";
			// 
			// cbDayTotal
			// 
			cbDayTotal.Location = new System.Drawing.Point(7, 83);
			cbDayTotal.Margin = new Padding(4, 3, 4, 3);
			cbDayTotal.Name = "cbDayTotal";
			cbDayTotal.Size = new System.Drawing.Size(190, 20);
			cbDayTotal.TabIndex = 2;
			cbDayTotal.Text = "Day Total";
			// 
			// cbDayRealized
			// 
			cbDayRealized.Location = new System.Drawing.Point(7, 53);
			cbDayRealized.Margin = new Padding(4, 3, 4, 3);
			cbDayRealized.Name = "cbDayRealized";
			cbDayRealized.Size = new System.Drawing.Size(190, 20);
			cbDayRealized.TabIndex = 1;
			cbDayRealized.Text = "Day Realized";
			// 
			// cbDayUnrealized
			// 
			cbDayUnrealized.Location = new System.Drawing.Point(7, 22);
			cbDayUnrealized.Margin = new Padding(4, 3, 4, 3);
			cbDayUnrealized.Name = "cbDayUnrealized";
			cbDayUnrealized.Size = new System.Drawing.Size(190, 20);
			cbDayUnrealized.TabIndex = 0;
			cbDayUnrealized.Text = "Day Unrealized";
			// 
			// _marginDeficitVisibleEditor
			// 
			_marginDeficitVisibleEditor.Location = new System.Drawing.Point(7, 364);
			_marginDeficitVisibleEditor.Margin = new Padding(4, 3, 4, 3);
			_marginDeficitVisibleEditor.Name = "_marginDeficirtVisibleEditor";
			_marginDeficitVisibleEditor.Size = new System.Drawing.Size(190, 20);
			_marginDeficitVisibleEditor.TabIndex = 12;
			_marginDeficitVisibleEditor.Text = "Maintenance Deficit";
			// 
			// _totalMarginReqVisibleEditor
			// 
			_totalMarginReqVisibleEditor.Location = new System.Drawing.Point(7, 338);
			_totalMarginReqVisibleEditor.Margin = new Padding(4, 3, 4, 3);
			_totalMarginReqVisibleEditor.Name = "_totalMarginReqVisibleEditor";
			_totalMarginReqVisibleEditor.Size = new System.Drawing.Size(190, 20);
			_totalMarginReqVisibleEditor.TabIndex = 11;
			_totalMarginReqVisibleEditor.Text = "Maintenance Req";
			// 
			// PortfolioPreferencesForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(ultraGroupBox1);
			Margin = new Padding(4, 3, 4, 3);
			Name = "PortfolioPreferencesForm";
			Size = new System.Drawing.Size(696, 431);
			((ISupportInitialize)ultraGroupBox1).EndInit();
			ultraGroupBox1.ResumeLayout(false);
			((ISupportInitialize)_totalCommissionsVisbleEditor).EndInit();
			((ISupportInitialize)_totalLocateCostsVisibleEditor).EndInit();
			((ISupportInitialize)cbOptionsCashUsed).EndInit();
			((ISupportInitialize)cbEquityExposure).EndInit();
			((ISupportInitialize)cbBuyingPower).EndInit();
			((ISupportInitialize)cbEquityRatio).EndInit();
			((ISupportInitialize)cbAccountValue).EndInit();
			((ISupportInitialize)cbSharesTraded).EndInit();
			((ISupportInitialize)cbDayTotal).EndInit();
			((ISupportInitialize)cbDayRealized).EndInit();
			((ISupportInitialize)cbDayUnrealized).EndInit();
			((ISupportInitialize)_marginDeficitVisibleEditor).EndInit();
			((ISupportInitialize)_totalMarginReqVisibleEditor).EndInit();
			ResumeLayout(false);
		}

		#endregion // Component Designer generated code
	}
}
