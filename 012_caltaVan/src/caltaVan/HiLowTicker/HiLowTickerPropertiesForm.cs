/*
 * Shows a dialog that loads a HiLowConditions object into exchange checkboxes, price, net-change
 * and percent-change range editors, a volume filter and high/low type checkboxes. When OK is
 * clicked, it builds a new HiLowConditions from those controls and passes it to the owning
 * HiLowTickerForm through ApplyPreferences. An empty numeric editor and double.NaN stand for each
 * other in both directions, through SetSpinValue on load and GetSpinValue on save, so NaN means
 * the range bound is not set. Focus handlers on each low/high editor pair clear the other editor
 * when the pair is inverted.
 */
using System;
using System.Windows.Forms;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.HiLowTicker
{
	public class HiLowTickerPropertiesForm : BaseForm
	{
		System.ComponentModel.IContainer components = null;

		private Infragistics.Win.Misc.UltraLabel ulbl;
		private Infragistics.Win.Misc.UltraButton uBtnOK;
		private Infragistics.Win.Misc.UltraButton uBtnCancel;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxNYSEListed;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxAMEXListed;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxBATSListed;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxISEListed;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxNasdaqListed;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxOTCPink;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor priceHigh;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor priceLow;
		private System.Windows.Forms.Label lblHigh;
		private Infragistics.Win.Misc.UltraGroupBox grpPrice;
		private System.Windows.Forms.Label lblLow;
		private Infragistics.Win.Misc.UltraGroupBox grpListingExch;
		private Infragistics.Win.Misc.UltraGroupBox grpNetRange;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor netChgLow;
		private System.Windows.Forms.Label lblLowNetChange;
		private System.Windows.Forms.Label lblHighNetChange;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor netChgHigh;
		private Infragistics.Win.Misc.UltraGroupBox grpPercentChangeRange;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor percChgLow;
		private System.Windows.Forms.Label lblLowPercentChange;
		private System.Windows.Forms.Label lblHighPercentChange;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor percChgHigh;
		private Infragistics.Win.Misc.UltraGroupBox grpVolumeFilter;
		private System.Windows.Forms.Label lbltype;
		private System.Windows.Forms.Label lblLimit;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor VolumeLimit;
		private System.Windows.Forms.ComboBox volumeType;
		private System.Windows.Forms.Label label1;
		private Infragistics.Win.Misc.UltraGroupBox groupHiLowFilter;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbDayLow;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbDayHigh;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cb52WeekLow;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cb52WeekHigh;

		/// <summary>
		/// InitializeComponent has to run first, because every control field stays null until it
		/// creates them.
		/// </summary>
		public HiLowTickerPropertiesForm(HiLowConditions preferences)
		{
			this.InitializeComponent();

			cbxNYSEListed.Checked = preferences.NYSE;
			cbxAMEXListed.Checked = preferences.Amex;
			cbxNasdaqListed.Checked = preferences.Nasdaq;
			cbxOTCPink.Checked = preferences.OTC;
			cbxBATSListed.Checked = preferences.BATS;
			cbxISEListed.Checked = preferences.ISE;

			SetSpinValue(priceLow, preferences.MinPrice);
			SetSpinValue(priceHigh, preferences.MaxPrice);
			SetSpinValue(netChgLow, preferences.MinChange);
			SetSpinValue(netChgHigh, preferences.MaxChange);
			SetSpinValue(percChgLow, preferences.PctChangeLow);
			SetSpinValue(percChgHigh, preferences.PctChangeHigh);
			// A limit of 0 leaves the editor at its designer value of null, so it shows as empty,
			// and the OK handler reads an empty editor back as 0.
			if (preferences.VolumeLimit != 0)
			{
				VolumeLimit.Value = preferences.VolumeLimit;
			}
			// The VolumeType codes match the combo item positions: 1 selects "Greater Than" and 2
			// selects "Less Than". Any other code selects the blank item at index 0. The OK
			// handler stores SelectedIndex directly, so the item order in the designer must stay
			// in step with these codes.
			switch (preferences.VolumeType)
			{
				case 1:
					volumeType.Text = "Greater Than";
					break;
				case 2:
					volumeType.Text = "Less Than";
					break;
				default:
					volumeType.Text = "";
					break;
			}

			// Each box tests one flag by masking, so a filter of FiftyTwoWeekHigh | DayLow checks
			// just those two boxes and leaves the other two clear.
			cb52WeekHigh.Checked = (preferences.HiLowTypeFilter & HiLowFilter.FiftyTwoWeekHigh) == HiLowFilter.FiftyTwoWeekHigh;
			cb52WeekLow.Checked = (preferences.HiLowTypeFilter & HiLowFilter.FiftyTwoWeekLow) == HiLowFilter.FiftyTwoWeekLow;
			cbDayHigh.Checked = (preferences.HiLowTypeFilter & HiLowFilter.DayHigh) == HiLowFilter.DayHigh;
			cbDayLow.Checked = (preferences.HiLowTypeFilter & HiLowFilter.DayLow) == HiLowFilter.DayLow;
		}


		/// <summary>
		/// Closes the dialog without calling ApplyPreferences, so the owner's conditions stay as
		/// they were.
		/// </summary>
		private void uBtnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Returns NaN whenever the editor holds anything other than a double, such as DBNull after
		/// the user deletes the text. This is the reverse of SetSpinValue, so an empty editor
		/// round-trips as NaN.
		/// </summary>
		private double GetSpinValue(Infragistics.Win.UltraWinEditors.UltraNumericEditor editor)
		{
			if (editor.Value is double) { return (double)editor.Value; }
			else { return double.NaN; }
		}

		/// <summary>
		/// Every field of the new conditions object is taken from the controls, so the result
		/// reflects only what the dialog shows.
		/// </summary>
		private void uBtnOK_Click(object sender, EventArgs e)
		{
			try
			{
				HiLowConditions conditions = new HiLowConditions();

				conditions.NYSE = cbxNYSEListed.Checked;
				conditions.Amex = cbxAMEXListed.Checked;
				conditions.Nasdaq = cbxNasdaqListed.Checked;
				conditions.OTC = cbxOTCPink.Checked;
				conditions.BATS = cbxBATSListed.Checked;
				conditions.ISE = cbxISEListed.Checked;
				conditions.MinPrice = GetSpinValue(this.priceLow);
				conditions.MaxPrice = GetSpinValue(this.priceHigh);
				conditions.MinChange = GetSpinValue(this.netChgLow);
				conditions.MaxChange = GetSpinValue(this.netChgHigh);
				conditions.PctChangeLow = GetSpinValue(this.percChgLow);
				conditions.PctChangeHigh = GetSpinValue(this.percChgHigh);

				// Only an int value is kept. An empty editor, or a value of any other type, stores
				// 0, which the constructor shows again as an empty editor.
				if (this.VolumeLimit.Value is int)
				{
					conditions.VolumeLimit = (int)this.VolumeLimit.Value;
				}
				else
				{
					conditions.VolumeLimit = 0;
				}

				// Index 0 (the blank item) and -1 (nothing selected) both store 0.
				if (this.volumeType.SelectedIndex == 1 || this.volumeType.SelectedIndex == 2)
				{
					conditions.VolumeType = this.volumeType.SelectedIndex;
				}
				else
				{
					conditions.VolumeType = 0;
				}

				// Starts from None and ORs in one flag per checked box. For example, checking
				// 52-Week High and Day Low gives FiftyTwoWeekHigh | DayLow.
				HiLowFilter filter = HiLowFilter.None;
				if (this.cb52WeekHigh.Checked)
				{
					filter |= HiLowFilter.FiftyTwoWeekHigh;
				}
				if (this.cb52WeekLow.Checked)
				{
					filter |= HiLowFilter.FiftyTwoWeekLow;
				}
				if (this.cbDayHigh.Checked)
				{
					filter |= HiLowFilter.DayHigh;
				}
				if (this.cbDayLow.Checked)
				{
					filter |= HiLowFilter.DayLow;
				}
				conditions.HiLowTypeFilter = filter;

				// The settings take effect only when the dialog's Owner is a HiLowTickerForm. With
				// any other owner, or none, the dialog closes without applying anything.
				HiLowTickerForm parent_form = this.Owner as HiLowTickerForm;
				if (parent_form != null)
				{
					parent_form.ApplyPreferences(conditions);
				}

				this.Close();
				this.Hide();
			}
			catch (Exception Err)
			{
				// Close is the last step inside the try, so if building or applying the conditions
				// throws, the error is logged and the dialog stays open.
				BaseUtils.ExceptionLogging.LogException(Err, null);
			}
		}

		/// <summary>
		/// Runs when focus leaves the low price editor, and only when both editors hold numbers. A
		/// low above the high clears the high: for example, low 50 and high 20 leave the high
		/// empty.
		/// </summary>
		private void priceLow_Leave(object sender, EventArgs e)
		{
			if (this.priceLow.Value is double && this.priceHigh.Value is double)
			{
				double low = (double)this.priceLow.Value;
				double high = (double)this.priceHigh.Value;
				if (low > high)
				{
					this.priceHigh.Value = DBNull.Value;
				}
			}
		}

		/// <summary>
		/// This mirrors priceLow_Leave: a high below the low clears the low, so the inverted pair
		/// is never submitted as it stands.
		/// </summary>
		private void priceHigh_Leave(object sender, EventArgs e)
		{
			if (this.priceHigh.Value is double && this.priceLow.Value is double)
			{
				double high = (double)this.priceHigh.Value;
				double low = (double)this.priceLow.Value;
				if (high < low)
				{
					this.priceLow.Value = DBNull.Value;
				}
			}
		}

		/// <summary>
		/// Runs when focus enters the low net-change editor, so it checks the pair as it is before
		/// the user edits. For example, low -1.5 with high -2.0 clears the high.
		/// </summary>
		private void netChgLow_Enter(object sender, EventArgs e)
		{
			if (this.netChgLow.Value is double && this.netChgHigh.Value is double)
			{
				double low = (double)this.netChgLow.Value;
				double high = (double)this.netChgHigh.Value;
				if (low > high)
				{
					this.netChgHigh.Value = DBNull.Value;
				}
			}
		}

		/// <summary>
		/// When focus leaves the high net-change editor, a high below the low clears the low. If
		/// either editor is empty, nothing changes.
		/// </summary>
		private void netChgHigh_Leave(object sender, EventArgs e)
		{
			if (this.netChgHigh.Value is double && this.netChgLow.Value is double)
			{
				double high = (double)this.netChgHigh.Value;
				double low = (double)this.netChgLow.Value;
				if (high < low)
				{
					this.netChgLow.Value = DBNull.Value;
				}
			}
		}
		/// <summary>
		/// Runs on focus entering the low percent editor: a low above the high clears the high, and
		/// an empty editor on either side skips the check.
		/// </summary>
		private void percChgLow_Enter(object sender, EventArgs e)
		{
			if (this.percChgLow.Value is double && this.percChgHigh.Value is double)
			{
				double low = (double)this.percChgLow.Value;
				double high = (double)this.percChgHigh.Value;
				if (low > high)
				{
					this.percChgHigh.Value = DBNull.Value;
				}
			}
		}

		/// <summary>
		/// Runs on focus entering the high percent editor: a high below the low clears the low.
		/// </summary>
		private void percChgHigh_Enter(object sender, EventArgs e)
		{
			if (this.percChgHigh.Value is double && this.percChgLow.Value is double)
			{
				double high = (double)this.percChgHigh.Value;
				double low = (double)this.percChgLow.Value;
				if (high < low)
				{
					this.percChgLow.Value = DBNull.Value;
				}
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit Dispose call. Finalizer calls skip
			// straight to the base class.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ulbl = new Infragistics.Win.Misc.UltraLabel();
			this.uBtnOK = new Infragistics.Win.Misc.UltraButton();
			this.uBtnCancel = new Infragistics.Win.Misc.UltraButton();
			this.cbxNYSEListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbxAMEXListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbxBATSListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbxISEListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbxNasdaqListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbxOTCPink = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.priceHigh = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.priceLow = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lblHigh = new System.Windows.Forms.Label();
			this.grpPrice = new Infragistics.Win.Misc.UltraGroupBox();
			this.lblLow = new System.Windows.Forms.Label();
			this.grpListingExch = new Infragistics.Win.Misc.UltraGroupBox();
			this.grpNetRange = new Infragistics.Win.Misc.UltraGroupBox();
			this.netChgLow = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lblLowNetChange = new System.Windows.Forms.Label();
			this.lblHighNetChange = new System.Windows.Forms.Label();
			this.netChgHigh = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.grpPercentChangeRange = new Infragistics.Win.Misc.UltraGroupBox();
			this.percChgLow = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lblLowPercentChange = new System.Windows.Forms.Label();
			this.lblHighPercentChange = new System.Windows.Forms.Label();
			this.percChgHigh = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.grpVolumeFilter = new Infragistics.Win.Misc.UltraGroupBox();
			this.volumeType = new System.Windows.Forms.ComboBox();
			this.lbltype = new System.Windows.Forms.Label();
			this.lblLimit = new System.Windows.Forms.Label();
			this.VolumeLimit = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.label1 = new System.Windows.Forms.Label();
			this.groupHiLowFilter = new Infragistics.Win.Misc.UltraGroupBox();
			this.cb52WeekHigh = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cb52WeekLow = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbDayHigh = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cbDayLow = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
			this.BaseForm_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbxNYSEListed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxAMEXListed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxBATSListed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxISEListed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxNasdaqListed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxOTCPink)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.priceHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.priceLow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpPrice)).BeginInit();
			this.grpPrice.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpListingExch)).BeginInit();
			this.grpListingExch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpNetRange)).BeginInit();
			this.grpNetRange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netChgLow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netChgHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpPercentChangeRange)).BeginInit();
			this.grpPercentChangeRange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.percChgLow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.percChgHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpVolumeFilter)).BeginInit();
			this.grpVolumeFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.VolumeLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupHiLowFilter)).BeginInit();
			this.groupHiLowFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cb52WeekHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cb52WeekLow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDayHigh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDayLow)).BeginInit();
			this.SuspendLayout();
			// 
			// BaseForm_Fill_Panel.ClientArea
			// 
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.groupHiLowFilter);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.label1);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpListingExch);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpVolumeFilter);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpPercentChangeRange);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpNetRange);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpPrice);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnCancel);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnOK);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
			this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(626, 248);
			// 
			// ulbl
			// 
			this.ulbl.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Etched;
			this.ulbl.Location = new System.Drawing.Point(8, 207);
			this.ulbl.Name = "ulbl";
			this.ulbl.Size = new System.Drawing.Size(610, 2);
			this.ulbl.TabIndex = 8;
			// 
			// uBtnOK
			// 
			this.uBtnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.uBtnOK.Location = new System.Drawing.Point(230, 216);
			this.uBtnOK.Name = "uBtnOK";
			this.uBtnOK.Size = new System.Drawing.Size(75, 23);
			this.uBtnOK.TabIndex = 5;
			this.uBtnOK.Text = "OK";
			this.uBtnOK.Click += new System.EventHandler(this.uBtnOK_Click);
			// 
			// uBtnCancel
			// 
			this.uBtnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.uBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.uBtnCancel.Location = new System.Drawing.Point(330, 216);
			this.uBtnCancel.Name = "uBtnCancel";
			this.uBtnCancel.Size = new System.Drawing.Size(75, 23);
			this.uBtnCancel.TabIndex = 6;
			this.uBtnCancel.Text = "Cancel";
			this.uBtnCancel.Click += new System.EventHandler(this.uBtnCancel_Click);
			// 
			// cbxNYSEListed
			// 
			this.cbxNYSEListed.Location = new System.Drawing.Point(15, 24);
			this.cbxNYSEListed.Name = "cbxNYSEListed";
			this.cbxNYSEListed.Size = new System.Drawing.Size(120, 20);
			this.cbxNYSEListed.TabIndex = 0;
			this.cbxNYSEListed.Text = "NYSE Listed";
			// 
			// cbxAMEXListed
			// 
			this.cbxAMEXListed.Location = new System.Drawing.Point(15, 48);
			this.cbxAMEXListed.Name = "cbxAMEXListed";
			this.cbxAMEXListed.Size = new System.Drawing.Size(120, 20);
			this.cbxAMEXListed.TabIndex = 1;
			this.cbxAMEXListed.Text = "AMEX Listed";
			// 
			// cbxBATSListed
			// 
			this.cbxBATSListed.Location = new System.Drawing.Point(15, 120);
			this.cbxBATSListed.Name = "cbxBATSListed";
			this.cbxBATSListed.Size = new System.Drawing.Size(120, 20);
			this.cbxBATSListed.TabIndex = 4;
			this.cbxBATSListed.Text = "BATS Listed";
			// 
			// cbxISEListed
			// 
			this.cbxISEListed.Location = new System.Drawing.Point(15, 144);
			this.cbxISEListed.Name = "cbxISEListed";
			this.cbxISEListed.Size = new System.Drawing.Size(120, 20);
			this.cbxISEListed.TabIndex = 5;
			this.cbxISEListed.Text = "ISE Listed";
			// 
			// cbxNasdaqListed
			// 
			this.cbxNasdaqListed.Location = new System.Drawing.Point(15, 72);
			this.cbxNasdaqListed.Name = "cbxNasdaqListed";
			this.cbxNasdaqListed.Size = new System.Drawing.Size(120, 20);
			this.cbxNasdaqListed.TabIndex = 2;
			this.cbxNasdaqListed.Text = "Nasdaq Listed";
			// 
			// cbxOTCPink
			// 
			this.cbxOTCPink.Location = new System.Drawing.Point(15, 96);
			this.cbxOTCPink.Name = "cbxOTCPink";
			this.cbxOTCPink.Size = new System.Drawing.Size(120, 20);
			this.cbxOTCPink.TabIndex = 3;
			this.cbxOTCPink.Text = "OTC / Pink Sheets";
			// 
			// priceHigh
			// 
			this.priceHigh.Location = new System.Drawing.Point(48, 50);
			this.priceHigh.MaskInput = "{LOC}nn,nnn,nnn.nn";
			this.priceHigh.MinValue = 0;
			this.priceHigh.Name = "priceHigh";
			this.priceHigh.Nullable = true;
			this.priceHigh.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.priceHigh.PromptChar = ' ';
			this.priceHigh.Size = new System.Drawing.Size(95, 21);
			this.priceHigh.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.priceHigh.SpinIncrement = 5D;
			this.priceHigh.TabIndex = 1;
			this.priceHigh.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.MaskFields;
			this.priceHigh.Value = null;
			this.priceHigh.Leave += new System.EventHandler(this.priceHigh_Leave);
			// 
			// priceLow
			// 
			this.priceLow.Location = new System.Drawing.Point(48, 23);
			this.priceLow.MaskInput = "{LOC}nn,nnn,nnn.nn";
			this.priceLow.MinValue = 0;
			this.priceLow.Name = "priceLow";
			this.priceLow.Nullable = true;
			this.priceLow.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.priceLow.PromptChar = ' ';
			this.priceLow.Size = new System.Drawing.Size(95, 21);
			this.priceLow.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.priceLow.SpinIncrement = 5D;
			this.priceLow.TabIndex = 0;
			this.priceLow.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.MaskFields;
			this.priceLow.Value = null;
			this.priceLow.Leave += new System.EventHandler(this.priceLow_Leave);
			// 
			// lblHigh
			// 
			this.lblHigh.AutoSize = true;
			this.lblHigh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHigh.Location = new System.Drawing.Point(10, 54);
			this.lblHigh.Name = "lblHigh";
			this.lblHigh.Size = new System.Drawing.Size(29, 13);
			this.lblHigh.TabIndex = 23;
			this.lblHigh.Text = "High";
			// 
			// grpPrice
			// 
			this.grpPrice.Controls.Add(this.priceLow);
			this.grpPrice.Controls.Add(this.lblLow);
			this.grpPrice.Controls.Add(this.lblHigh);
			this.grpPrice.Controls.Add(this.priceHigh);
			this.grpPrice.Location = new System.Drawing.Point(301, 6);
			this.grpPrice.Name = "grpPrice";
			this.grpPrice.Size = new System.Drawing.Size(155, 87);
			this.grpPrice.TabIndex = 1;
			this.grpPrice.Text = "Price Range";
			// 
			// lblLow
			// 
			this.lblLow.AutoSize = true;
			this.lblLow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLow.Location = new System.Drawing.Point(10, 27);
			this.lblLow.Name = "lblLow";
			this.lblLow.Size = new System.Drawing.Size(27, 13);
			this.lblLow.TabIndex = 23;
			this.lblLow.Text = "Low";
			// 
			// grpListingExch
			// 
			this.grpListingExch.Controls.Add(this.cbxNYSEListed);
			this.grpListingExch.Controls.Add(this.cbxBATSListed);
			this.grpListingExch.Controls.Add(this.cbxISEListed);
			this.grpListingExch.Controls.Add(this.cbxAMEXListed);
			this.grpListingExch.Controls.Add(this.cbxOTCPink);
			this.grpListingExch.Controls.Add(this.cbxNasdaqListed);
			this.grpListingExch.Location = new System.Drawing.Point(8, 5);
			this.grpListingExch.Name = "grpListingExch";
			this.grpListingExch.Size = new System.Drawing.Size(161, 177);
			this.grpListingExch.TabIndex = 0;
			this.grpListingExch.Text = "Lising Exchanges";
			// 
			// grpNetRange
			// 
			this.grpNetRange.Controls.Add(this.netChgLow);
			this.grpNetRange.Controls.Add(this.lblLowNetChange);
			this.grpNetRange.Controls.Add(this.lblHighNetChange);
			this.grpNetRange.Controls.Add(this.netChgHigh);
			this.grpNetRange.Location = new System.Drawing.Point(301, 98);
			this.grpNetRange.Name = "grpNetRange";
			this.grpNetRange.Size = new System.Drawing.Size(155, 84);
			this.grpNetRange.TabIndex = 2;
			this.grpNetRange.Text = "Net Change Range";
			// 
			// netChgLow
			// 
			this.netChgLow.Location = new System.Drawing.Point(48, 23);
			this.netChgLow.MaskInput = "{LOC}-nnnnn.nn";
			this.netChgLow.Name = "netChgLow";
			this.netChgLow.Nullable = true;
			this.netChgLow.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.netChgLow.PromptChar = ' ';
			this.netChgLow.Size = new System.Drawing.Size(95, 21);
			this.netChgLow.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.netChgLow.SpinIncrement = 0.1D;
			this.netChgLow.TabIndex = 0;
			this.netChgLow.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.MaskFields;
			this.netChgLow.Value = null;
			this.netChgLow.Enter += new System.EventHandler(this.netChgLow_Enter);
			// 
			// lblLowNetChange
			// 
			this.lblLowNetChange.AutoSize = true;
			this.lblLowNetChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLowNetChange.Location = new System.Drawing.Point(11, 27);
			this.lblLowNetChange.Name = "lblLowNetChange";
			this.lblLowNetChange.Size = new System.Drawing.Size(27, 13);
			this.lblLowNetChange.TabIndex = 23;
			this.lblLowNetChange.Text = "Low";
			// 
			// lblHighNetChange
			// 
			this.lblHighNetChange.AutoSize = true;
			this.lblHighNetChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHighNetChange.Location = new System.Drawing.Point(10, 54);
			this.lblHighNetChange.Name = "lblHighNetChange";
			this.lblHighNetChange.Size = new System.Drawing.Size(29, 13);
			this.lblHighNetChange.TabIndex = 23;
			this.lblHighNetChange.Text = "High";
			// 
			// netChgHigh
			// 
			this.netChgHigh.Location = new System.Drawing.Point(48, 50);
			this.netChgHigh.MaskInput = "{LOC}-nnnnn.nn";
			this.netChgHigh.Name = "netChgHigh";
			this.netChgHigh.Nullable = true;
			this.netChgHigh.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.netChgHigh.PromptChar = ' ';
			this.netChgHigh.Size = new System.Drawing.Size(95, 21);
			this.netChgHigh.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.netChgHigh.SpinIncrement = 0.1D;
			this.netChgHigh.TabIndex = 1;
			this.netChgHigh.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.MaskFields;
			this.netChgHigh.Value = null;
			this.netChgHigh.Leave += new System.EventHandler(this.netChgHigh_Leave);
			// 
			// grpPercentChangeRange
			// 
			this.grpPercentChangeRange.Controls.Add(this.percChgLow);
			this.grpPercentChangeRange.Controls.Add(this.lblLowPercentChange);
			this.grpPercentChangeRange.Controls.Add(this.lblHighPercentChange);
			this.grpPercentChangeRange.Controls.Add(this.percChgHigh);
			this.grpPercentChangeRange.Location = new System.Drawing.Point(463, 98);
			this.grpPercentChangeRange.Name = "grpPercentChangeRange";
			this.grpPercentChangeRange.Size = new System.Drawing.Size(155, 84);
			this.grpPercentChangeRange.TabIndex = 4;
			this.grpPercentChangeRange.Text = "Percentage Change Range";
			// 
			// percChgLow
			// 
			this.percChgLow.Location = new System.Drawing.Point(47, 23);
			this.percChgLow.MaskInput = "{LOC}-nnnnn.nn";
			this.percChgLow.Name = "percChgLow";
			this.percChgLow.Nullable = true;
			this.percChgLow.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.percChgLow.PromptChar = ' ';
			this.percChgLow.Size = new System.Drawing.Size(95, 21);
			this.percChgLow.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.percChgLow.SpinIncrement = 0.1D;
			this.percChgLow.TabIndex = 0;
			this.percChgLow.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.MaskFields;
			this.percChgLow.Value = null;
			this.percChgLow.Enter += new System.EventHandler(this.percChgLow_Enter);
			// 
			// lblLowPercentChange
			// 
			this.lblLowPercentChange.AutoSize = true;
			this.lblLowPercentChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLowPercentChange.Location = new System.Drawing.Point(9, 27);
			this.lblLowPercentChange.Name = "lblLowPercentChange";
			this.lblLowPercentChange.Size = new System.Drawing.Size(27, 13);
			this.lblLowPercentChange.TabIndex = 23;
			this.lblLowPercentChange.Text = "Low";
			// 
			// lblHighPercentChange
			// 
			this.lblHighPercentChange.AutoSize = true;
			this.lblHighPercentChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHighPercentChange.Location = new System.Drawing.Point(10, 54);
			this.lblHighPercentChange.Name = "lblHighPercentChange";
			this.lblHighPercentChange.Size = new System.Drawing.Size(29, 13);
			this.lblHighPercentChange.TabIndex = 23;
			this.lblHighPercentChange.Text = "High";
			// 
			// percChgHigh
			// 
			this.percChgHigh.Location = new System.Drawing.Point(48, 50);
			this.percChgHigh.MaskInput = "{LOC}-nnnnn.nn";
			this.percChgHigh.Name = "percChgHigh";
			this.percChgHigh.Nullable = true;
			this.percChgHigh.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.percChgHigh.PromptChar = ' ';
			this.percChgHigh.Size = new System.Drawing.Size(95, 21);
			this.percChgHigh.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.percChgHigh.SpinIncrement = 0.1D;
			this.percChgHigh.TabIndex = 1;
			this.percChgHigh.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.MaskFields;
			this.percChgHigh.Value = null;
			this.percChgHigh.Enter += new System.EventHandler(this.percChgHigh_Enter);
			// 
			// grpVolumeFilter
			// 
			this.grpVolumeFilter.Controls.Add(this.volumeType);
			this.grpVolumeFilter.Controls.Add(this.lbltype);
			this.grpVolumeFilter.Controls.Add(this.lblLimit);
			this.grpVolumeFilter.Controls.Add(this.VolumeLimit);
			this.grpVolumeFilter.Location = new System.Drawing.Point(463, 6);
			this.grpVolumeFilter.Name = "grpVolumeFilter";
			this.grpVolumeFilter.Size = new System.Drawing.Size(155, 87);
			this.grpVolumeFilter.TabIndex = 3;
			this.grpVolumeFilter.Text = "Volume Filter";
			// 
			// volumeType
			// 
			this.volumeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.volumeType.FormattingEnabled = true;
			this.volumeType.Items.AddRange(new object[] {
            "",
            "Greater Than",
            "Less Than"});
			this.volumeType.Location = new System.Drawing.Point(48, 50);
			this.volumeType.Name = "volumeType";
			this.volumeType.Size = new System.Drawing.Size(95, 21);
			this.volumeType.TabIndex = 1;
			// 
			// lbltype
			// 
			this.lbltype.AutoSize = true;
			this.lbltype.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbltype.Location = new System.Drawing.Point(10, 54);
			this.lbltype.Name = "lbltype";
			this.lbltype.Size = new System.Drawing.Size(31, 13);
			this.lbltype.TabIndex = 23;
			this.lbltype.Text = "Type";
			// 
			// lblLimit
			// 
			this.lblLimit.AutoSize = true;
			this.lblLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLimit.Location = new System.Drawing.Point(10, 27);
			this.lblLimit.Name = "lblLimit";
			this.lblLimit.Size = new System.Drawing.Size(28, 13);
			this.lblLimit.TabIndex = 23;
			this.lblLimit.Text = "Limit";
			// 
			// VolumeLimit
			// 
			this.VolumeLimit.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.VolumeLimit.Location = new System.Drawing.Point(48, 23);
			this.VolumeLimit.MaskInput = "{LOC}nn,nnn,nnn";
			this.VolumeLimit.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.VolumeLimit.Name = "VolumeLimit";
			this.VolumeLimit.Nullable = true;
			this.VolumeLimit.PromptChar = ' ';
			this.VolumeLimit.Size = new System.Drawing.Size(95, 21);
			this.VolumeLimit.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.VolumeLimit.SpinIncrement = 1000;
			this.VolumeLimit.TabIndex = 0;
			this.VolumeLimit.Value = null;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(150, 188);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(362, 13);
			this.label1.TabIndex = 303;
			this.label1.Text = "* To clear a field and allow all alerts without that constraint, delete the value" +
    "";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupHiLowFilter
			// 
			this.groupHiLowFilter.Controls.Add(this.cbDayLow);
			this.groupHiLowFilter.Controls.Add(this.cbDayHigh);
			this.groupHiLowFilter.Controls.Add(this.cb52WeekLow);
			this.groupHiLowFilter.Controls.Add(this.cb52WeekHigh);
			this.groupHiLowFilter.Location = new System.Drawing.Point(175, 5);
			this.groupHiLowFilter.Name = "groupHiLowFilter";
			this.groupHiLowFilter.Size = new System.Drawing.Size(120, 177);
			this.groupHiLowFilter.TabIndex = 304;
			this.groupHiLowFilter.Text = "High/Low Filiter";
			// 
			// cb52WeekHigh
			// 
			this.cb52WeekHigh.Location = new System.Drawing.Point(15, 24);
			this.cb52WeekHigh.Name = "cb52WeekHigh";
			this.cb52WeekHigh.Size = new System.Drawing.Size(100, 20);
			this.cb52WeekHigh.TabIndex = 0;
			this.cb52WeekHigh.Text = "52-Week High";
			// 
			// cb52WeekLow
			// 
			this.cb52WeekLow.Location = new System.Drawing.Point(15, 48);
			this.cb52WeekLow.Name = "cb52WeekLow";
			this.cb52WeekLow.Size = new System.Drawing.Size(100, 20);
			this.cb52WeekLow.TabIndex = 1;
			this.cb52WeekLow.Text = "52-Week Low";
			// 
			// cbDayHigh
			// 
			this.cbDayHigh.Location = new System.Drawing.Point(15, 72);
			this.cbDayHigh.Name = "cbDayHigh";
			this.cbDayHigh.Size = new System.Drawing.Size(100, 20);
			this.cbDayHigh.TabIndex = 2;
			this.cbDayHigh.Text = "Day High";
			// 
			// cbDayLow
			// 
			this.cbDayLow.Location = new System.Drawing.Point(15, 96);
			this.cbDayLow.Name = "cbDayLow";
			this.cbDayLow.Size = new System.Drawing.Size(100, 20);
			this.cbDayLow.TabIndex = 3;
			this.cbDayLow.Text = "Day Low";
			// 
			// HiLowTickerPropertiesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(642, 288);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MinimizeBox = false;
			this.Name = "HiLowTickerPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Hi Low Ticker Properties";
			this.TopMost = true;
			this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
			this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
			this.BaseForm_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbxNYSEListed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxAMEXListed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxBATSListed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxISEListed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxNasdaqListed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxOTCPink)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.priceHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.priceLow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpPrice)).EndInit();
			this.grpPrice.ResumeLayout(false);
			this.grpPrice.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpListingExch)).EndInit();
			this.grpListingExch.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grpNetRange)).EndInit();
			this.grpNetRange.ResumeLayout(false);
			this.grpNetRange.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.netChgLow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netChgHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpPercentChangeRange)).EndInit();
			this.grpPercentChangeRange.ResumeLayout(false);
			this.grpPercentChangeRange.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.percChgLow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.percChgHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpVolumeFilter)).EndInit();
			this.grpVolumeFilter.ResumeLayout(false);
			this.grpVolumeFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.VolumeLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupHiLowFilter)).EndInit();
			this.groupHiLowFilter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cb52WeekHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cb52WeekLow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDayHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDayLow)).EndInit();
			this.ResumeLayout(false);

		}
        private void SetSpinValue(Infragistics.Win.UltraWinEditors.UltraNumericEditor editor, double value)
        {
            // NaN loads as an empty editor. Any other value, including zero or a negative net or
            // percent change, is shown as entered.
            if (Double.IsNaN(value)) { editor.Value = DBNull.Value; }
            else { editor.Value = value; }
        }

        #endregion
    }
}
