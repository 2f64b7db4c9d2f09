/*
 * A preferences panel for editing numeric filter thresholds on a set of top lists.
 * SyncWithMainForm copies the caller's lists into TopLists, binds them to the list combo box and
 * fills the editors for the selected list. Each numeric editor's ValueChanged writes straight back
 * into the matching filter slot of the selected list, and the clear buttons null those slots.
 * Edits stay in the copy until Apply passes TopLists to the callback given to the constructor.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using caltaVan.Model;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using caltaVan.Forms;

namespace caltaVan.UI.TopTen
{
	public class TopTenPreferencesForm : PreferencesHostedControl
    {
        /// <summary>
        /// Working copy of the lists being edited. It is bound to cmbExchange, so the combo box
        /// items are these same objects.
        /// </summary>
        public TopTenListItem[] TopLists { get; set; }

        /// <summary>
        /// Combo index captured when the drop-down opens. A blank selection is rolled back to it.
        /// </summary>
        private int _prevIndex;
        /// <summary>
        /// Callback that receives the edited lists when Apply runs. It may be null.
        /// </summary>
        private Action<TopTenListItem[]> _applyPreferences;

        public TopTenPreferencesForm(Action<TopTenListItem[]> applyPreferences)
        {
            // InitializeComponent must run before the Tag assignments below, because the designer
            // sets each editor's Tag to a string. These lines replace it with the int filter type
            // that UpdateFilter reads.
            this.InitializeComponent();

            unedVolumeLess.Tag = (int)TopListFilterType.VolumeLessThan;
            unedVolumeGreater.Tag = (int)TopListFilterType.VolumeGreaterThan;
            unedChangeLess.Tag = (int)TopListFilterType.ChangeLessThan;
            unedChangeGreater.Tag = (int)TopListFilterType.ChangeGreaterThan;
            unedAbsChangeGreater.Tag = (int)TopListFilterType.AbsChangeGreaterThan;
            unedAbsChangeLess.Tag = (int)TopListFilterType.AbsChangeLessThan;
            unedAbsPctChangeGreater.Tag = (int)TopListFilterType.AbsChangePctGreaterThan;
            unedAbsPctChangeLess.Tag = (int)TopListFilterType.AbsChangePctLessThan;
            unedLastGreater.Tag = (int)TopListFilterType.LastGreaterThan;
            unedLastLess.Tag = (int)TopListFilterType.LastLessThan;
            unedPctChangeGreater.Tag = (int)TopListFilterType.ChangePctGreaterThan;
            unedPctChangeLess.Tag = (int)TopListFilterType.ChangePctLessThan;

            _applyPreferences = applyPreferences;
        }

		public void SyncWithMainForm(TopTenListItem[] currentItems, int selectedIndex)
		{
			// Copies every list and its filter conditions, so edits made here do not reach the
			// caller's items until Apply.
			this.TopLists = currentItems.Select(i => new TopTenListItem(i.Text, i.ListName, i.Filters.Select(f => new TopTenFilterCondition(f.FilterType, f.Value)).ToArray())).ToArray();

			cmbExchange.DisplayMember = "Text";
			cmbExchange.ValueMember = "ListName";
			cmbExchange.DataSource = this.TopLists;

			// Binding the DataSource can already raise SelectedIndexChanged. Setting the index and
			// syncing explicitly makes the editors show the requested list either way.
			cmbExchange.SelectedIndex = selectedIndex;
			SyncFilterToList();
		}

		#region Event Handlers

		#region Top List

		private void cmbExchange_DropDown(object sender, EventArgs e)
        {
            _prevIndex = cmbExchange.SelectedIndex;
        }

        private void cmbExchange_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A selected item whose ListName is null or whitespace is not accepted. The selection
			// goes back to the index saved in cmbExchange_DropDown, which raises this handler
			// again for that list.
			var selected = cmbExchange.SelectedValue?.ToString();
			if (string.IsNullOrWhiteSpace(selected))
			{
				cmbExchange.SelectedIndex = _prevIndex;
				return;
			}

			SyncFilterToList();
		}

        private void SyncFilterToList()
        {
            // Only editors whose filter type appears in the selected list are assigned. Editors
            // for types the list lacks keep whatever they last showed. Each assignment raises
            // ValueChanged, so UpdateFilter writes the same value back.
            foreach (var c in (cmbExchange.SelectedItem as TopTenListItem).Filters)
            {
                switch (c.FilterType)
                {
                    case TopListFilterType.None:
                        break;
                    case TopListFilterType.VolumeLessThan:
                        unedVolumeLess.Value = c.Value;
                        break;
                    case TopListFilterType.VolumeGreaterThan:
                        unedVolumeGreater.Value = c.Value;
                        break;
                    case TopListFilterType.ChangeLessThan:
                        unedChangeLess.Value = c.Value;
                        break;
                    case TopListFilterType.ChangeGreaterThan:
                        unedChangeGreater.Value = c.Value;
                        break;
                    case TopListFilterType.AbsChangeLessThan:
                        unedAbsChangeLess.Value = c.Value;
                        break;
                    case TopListFilterType.AbsChangeGreaterThan:
                        unedAbsChangeGreater.Value = c.Value;
                        break;
                    case TopListFilterType.ChangePctLessThan:
                        unedPctChangeLess.Value = c.Value;
                        break;
                    case TopListFilterType.ChangePctGreaterThan:
                        unedPctChangeGreater.Value = c.Value;
                        break;
                    case TopListFilterType.AbsChangePctLessThan:
                        unedAbsPctChangeLess.Value = c.Value;
                        break;
                    case TopListFilterType.AbsChangePctGreaterThan:
                        unedAbsPctChangeGreater.Value = c.Value;
                        break;
                    case TopListFilterType.LastLessThan:
                        unedLastLess.Value = c.Value;
                        break;
                    case TopListFilterType.LastGreaterThan:
                        unedLastGreater.Value = c.Value;
                        break;
                    default:
                        break;
                };
            }
        }

        /// <summary>
        /// Shared ValueChanged handler for all twelve numeric editors. It works out which filter
        /// slot to update from the editor's Tag.
        /// </summary>
        private void UpdateFilter(object sender, EventArgs e)
        {
            var sendingControl = sender as UltraNumericEditor;
            if (sendingControl != null)
            {
                // The slot index is the filter type's int value minus one; an editor tagged 3
                // writes Filters[2]. This relies on each list's Filters array being ordered by
                // filter type. The ref points at the array element, so the assignment below lands
                // in the stored condition itself.
                ref TopTenFilterCondition filter = ref (cmbExchange.SelectedItem as TopTenListItem).Filters[(int)sendingControl.Tag - 1];
                // An emptied editor reports DBNull, which is stored as null. Anything else is
                // unboxed as double, matching the editors' NumericType of Double.
                filter.Value = (sendingControl.Value is DBNull) ? null : ((double)sendingControl.Value);
            }
        }

        #endregion

        #endregion

        public override void Apply()
        {
            // Hands over TopLists itself, not a copy, so later edits in this panel will also
            // affect whatever the callback kept.
            _applyPreferences?.Invoke(this.TopLists);
        }

        private void btnCleartThis_Click(object sender, EventArgs e)
        {
            ClearFiltersForList(cmbExchange.SelectedItem as TopTenListItem);
            // Clearing only touches the model, so the editors must be re-synced to show the nulls.
            SyncFilterToList();
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            foreach (TopTenListItem topTenListItem in cmbExchange.Items)
            {
                ClearFiltersForList(topTenListItem);
            }
            // Every list is cleared, but only the selected list's editors are refreshed. The other
            // lists show their cleared state when selected.
            SyncFilterToList();
        }

        private void ClearFiltersForList(TopTenListItem topTenListItem)
        {
            for (int f = 0; f < topTenListItem.Filters.Length; f++)
            {
                // The ref lets the null be written into the array element itself.
                ref TopTenFilterCondition filter = ref topTenListItem.Filters[f];
                filter.Value = null;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
		/// Required method for Designer support.  Do not modify the
		/// contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.btnClearAll = new Infragistics.Win.Misc.UltraButton();
			this.btnClearThis = new Infragistics.Win.Misc.UltraButton();
			this.unedLastGreater = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulLastGreater = new Infragistics.Win.Misc.UltraLabel();
			this.unedLastLess = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulLastLess = new Infragistics.Win.Misc.UltraLabel();
			this.unedAbsPctChangeGreater = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulAbsPctChangeGreater = new Infragistics.Win.Misc.UltraLabel();
			this.unedAbsPctChangeLess = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulAbsPctChangeLess = new Infragistics.Win.Misc.UltraLabel();
			this.unedPctChangeGreater = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulPctChangeGreater = new Infragistics.Win.Misc.UltraLabel();
			this.unedPctChangeLess = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulPctChangeLess = new Infragistics.Win.Misc.UltraLabel();
			this.unedAbsChangeGreater = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulAbsChangeGreater = new Infragistics.Win.Misc.UltraLabel();
			this.unedAbsChangeLess = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulAbsChangeLess = new Infragistics.Win.Misc.UltraLabel();
			this.unedChangeGreater = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulChangeGreater = new Infragistics.Win.Misc.UltraLabel();
			this.unedChangeLess = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulChangeLess = new Infragistics.Win.Misc.UltraLabel();
			this.unedVolumeGreater = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulVolumeGreater = new Infragistics.Win.Misc.UltraLabel();
			this.unedVolumeLess = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ulVolumeLess = new Infragistics.Win.Misc.UltraLabel();
			this.lblListName = new Infragistics.Win.Misc.UltraLabel();
			this.cmbExchange = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.unedLastGreater)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedLastLess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsPctChangeGreater)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsPctChangeLess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedPctChangeGreater)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedPctChangeLess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsChangeGreater)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsChangeLess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedChangeGreater)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedChangeLess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedVolumeGreater)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unedVolumeLess)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Controls.Add(this.btnClearAll);
			this.ultraGroupBox1.Controls.Add(this.btnClearThis);
			this.ultraGroupBox1.Controls.Add(this.unedLastGreater);
			this.ultraGroupBox1.Controls.Add(this.ulLastGreater);
			this.ultraGroupBox1.Controls.Add(this.unedLastLess);
			this.ultraGroupBox1.Controls.Add(this.ulLastLess);
			this.ultraGroupBox1.Controls.Add(this.unedAbsPctChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.ulAbsPctChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.unedAbsPctChangeLess);
			this.ultraGroupBox1.Controls.Add(this.ulAbsPctChangeLess);
			this.ultraGroupBox1.Controls.Add(this.unedPctChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.ulPctChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.unedPctChangeLess);
			this.ultraGroupBox1.Controls.Add(this.ulPctChangeLess);
			this.ultraGroupBox1.Controls.Add(this.unedAbsChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.ulAbsChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.unedAbsChangeLess);
			this.ultraGroupBox1.Controls.Add(this.ulAbsChangeLess);
			this.ultraGroupBox1.Controls.Add(this.unedChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.ulChangeGreater);
			this.ultraGroupBox1.Controls.Add(this.unedChangeLess);
			this.ultraGroupBox1.Controls.Add(this.ulChangeLess);
			this.ultraGroupBox1.Controls.Add(this.unedVolumeGreater);
			this.ultraGroupBox1.Controls.Add(this.ulVolumeGreater);
			this.ultraGroupBox1.Controls.Add(this.unedVolumeLess);
			this.ultraGroupBox1.Controls.Add(this.ulVolumeLess);
			this.ultraGroupBox1.Controls.Add(this.lblListName);
			this.ultraGroupBox1.Controls.Add(this.cmbExchange);
			this.ultraGroupBox1.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ultraGroupBox1.Location = new System.Drawing.Point(3, 3);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(295, 385);
			this.ultraGroupBox1.TabIndex = 16;
			this.ultraGroupBox1.Text = "Top List Filters";
			// 
			// btnClearAll
			// 
			this.btnClearAll.Location = new System.Drawing.Point(183, 354);
			this.btnClearAll.Name = "btnClearAll";
			this.btnClearAll.Size = new System.Drawing.Size(100, 23);
			this.btnClearAll.TabIndex = 46;
			this.btnClearAll.Text = "Clear All Lists";
			this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
			// 
			// btnClearThis
			// 
			this.btnClearThis.Location = new System.Drawing.Point(77, 354);
			this.btnClearThis.Name = "btnClearThis";
			this.btnClearThis.Size = new System.Drawing.Size(100, 23);
			this.btnClearThis.TabIndex = 45;
			this.btnClearThis.Text = "Clear";
			this.btnClearThis.Click += new System.EventHandler(this.btnCleartThis_Click);
			// 
			// unedLastGreater
			// 
			appearance1.TextHAlignAsString = "Right";
			this.unedLastGreater.Appearance = appearance1;
			this.unedLastGreater.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedLastGreater.Location = new System.Drawing.Point(119, 324);
			this.unedLastGreater.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedLastGreater.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedLastGreater.MaxValue = 1000000000;
			this.unedLastGreater.MinValue = -1000000000D;
			this.unedLastGreater.Name = "unedLastGreater";
			this.unedLastGreater.Nullable = true;
			this.unedLastGreater.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedLastGreater.PromptChar = ' ';
			this.unedLastGreater.Size = new System.Drawing.Size(164, 24);
			this.unedLastGreater.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedLastGreater.SpinIncrement = 1D;
			this.unedLastGreater.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedLastGreater.TabIndex = 44;
			this.unedLastGreater.Tag = "";
			this.unedLastGreater.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedLastGreater.UseAppStyling = false;
			this.unedLastGreater.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedLastGreater.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulLastGreater
			// 
			appearance2.TextHAlignAsString = "Right";
			appearance2.TextVAlignAsString = "Middle";
			this.ulLastGreater.Appearance = appearance2;
			this.ulLastGreater.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulLastGreater.Location = new System.Drawing.Point(6, 324);
			this.ulLastGreater.Name = "ulLastGreater";
			this.ulLastGreater.Size = new System.Drawing.Size(111, 18);
			this.ulLastGreater.TabIndex = 43;
			this.ulLastGreater.Text = "Last Price ≥";
			// 
			// unedLastLess
			// 
			appearance3.TextHAlignAsString = "Right";
			this.unedLastLess.Appearance = appearance3;
			this.unedLastLess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedLastLess.Location = new System.Drawing.Point(119, 299);
			this.unedLastLess.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedLastLess.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedLastLess.MaxValue = 1000000000;
			this.unedLastLess.MinValue = -1000000000D;
			this.unedLastLess.Name = "unedLastLess";
			this.unedLastLess.Nullable = true;
			this.unedLastLess.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedLastLess.PromptChar = ' ';
			this.unedLastLess.Size = new System.Drawing.Size(164, 24);
			this.unedLastLess.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedLastLess.SpinIncrement = 1D;
			this.unedLastLess.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedLastLess.TabIndex = 42;
			this.unedLastLess.Tag = "";
			this.unedLastLess.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedLastLess.UseAppStyling = false;
			this.unedLastLess.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedLastLess.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulLastLess
			// 
			appearance4.TextHAlignAsString = "Right";
			appearance4.TextVAlignAsString = "Middle";
			this.ulLastLess.Appearance = appearance4;
			this.ulLastLess.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulLastLess.Location = new System.Drawing.Point(6, 299);
			this.ulLastLess.Name = "ulLastLess";
			this.ulLastLess.Size = new System.Drawing.Size(111, 18);
			this.ulLastLess.TabIndex = 41;
			this.ulLastLess.Text = "Last Price ≤";
			// 
			// unedAbsPctChangeGreater
			// 
			appearance5.TextHAlignAsString = "Right";
			this.unedAbsPctChangeGreater.Appearance = appearance5;
			this.unedAbsPctChangeGreater.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedAbsPctChangeGreater.Location = new System.Drawing.Point(119, 274);
			this.unedAbsPctChangeGreater.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedAbsPctChangeGreater.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedAbsPctChangeGreater.MaxValue = 1000000000;
			this.unedAbsPctChangeGreater.MinValue = -1000000000D;
			this.unedAbsPctChangeGreater.Name = "unedAbsPctChangeGreater";
			this.unedAbsPctChangeGreater.Nullable = true;
			this.unedAbsPctChangeGreater.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedAbsPctChangeGreater.PromptChar = ' ';
			this.unedAbsPctChangeGreater.Size = new System.Drawing.Size(164, 24);
			this.unedAbsPctChangeGreater.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedAbsPctChangeGreater.SpinIncrement = 1D;
			this.unedAbsPctChangeGreater.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedAbsPctChangeGreater.TabIndex = 40;
			this.unedAbsPctChangeGreater.Tag = "";
			this.unedAbsPctChangeGreater.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedAbsPctChangeGreater.UseAppStyling = false;
			this.unedAbsPctChangeGreater.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedAbsPctChangeGreater.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulAbsPctChangeGreater
			// 
			appearance6.TextHAlignAsString = "Right";
			appearance6.TextVAlignAsString = "Middle";
			this.ulAbsPctChangeGreater.Appearance = appearance6;
			this.ulAbsPctChangeGreater.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulAbsPctChangeGreater.Location = new System.Drawing.Point(6, 274);
			this.ulAbsPctChangeGreater.Name = "ulAbsPctChangeGreater";
			this.ulAbsPctChangeGreater.Size = new System.Drawing.Size(111, 18);
			this.ulAbsPctChangeGreater.TabIndex = 39;
			this.ulAbsPctChangeGreater.Text = "Abs. %Change ≥";
			// 
			// unedAbsPctChangeLess
			// 
			appearance7.TextHAlignAsString = "Right";
			this.unedAbsPctChangeLess.Appearance = appearance7;
			this.unedAbsPctChangeLess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedAbsPctChangeLess.Location = new System.Drawing.Point(119, 249);
			this.unedAbsPctChangeLess.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedAbsPctChangeLess.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedAbsPctChangeLess.MaxValue = 1000000000;
			this.unedAbsPctChangeLess.MinValue = -1000000000D;
			this.unedAbsPctChangeLess.Name = "unedAbsPctChangeLess";
			this.unedAbsPctChangeLess.Nullable = true;
			this.unedAbsPctChangeLess.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedAbsPctChangeLess.PromptChar = ' ';
			this.unedAbsPctChangeLess.Size = new System.Drawing.Size(164, 24);
			this.unedAbsPctChangeLess.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedAbsPctChangeLess.SpinIncrement = 1D;
			this.unedAbsPctChangeLess.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedAbsPctChangeLess.TabIndex = 38;
			this.unedAbsPctChangeLess.Tag = "";
			this.unedAbsPctChangeLess.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedAbsPctChangeLess.UseAppStyling = false;
			this.unedAbsPctChangeLess.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedAbsPctChangeLess.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulAbsPctChangeLess
			// 
			appearance8.TextHAlignAsString = "Right";
			appearance8.TextVAlignAsString = "Middle";
			this.ulAbsPctChangeLess.Appearance = appearance8;
			this.ulAbsPctChangeLess.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulAbsPctChangeLess.Location = new System.Drawing.Point(6, 249);
			this.ulAbsPctChangeLess.Name = "ulAbsPctChangeLess";
			this.ulAbsPctChangeLess.Size = new System.Drawing.Size(111, 18);
			this.ulAbsPctChangeLess.TabIndex = 37;
			this.ulAbsPctChangeLess.Text = "Abs. %Change ≤";
			// 
			// unedPctChangeGreater
			// 
			appearance9.TextHAlignAsString = "Right";
			this.unedPctChangeGreater.Appearance = appearance9;
			this.unedPctChangeGreater.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedPctChangeGreater.Location = new System.Drawing.Point(119, 224);
			this.unedPctChangeGreater.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedPctChangeGreater.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedPctChangeGreater.MaxValue = 1000000000;
			this.unedPctChangeGreater.MinValue = -1000000000D;
			this.unedPctChangeGreater.Name = "unedPctChangeGreater";
			this.unedPctChangeGreater.Nullable = true;
			this.unedPctChangeGreater.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedPctChangeGreater.PromptChar = ' ';
			this.unedPctChangeGreater.Size = new System.Drawing.Size(164, 24);
			this.unedPctChangeGreater.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedPctChangeGreater.SpinIncrement = 1D;
			this.unedPctChangeGreater.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedPctChangeGreater.TabIndex = 36;
			this.unedPctChangeGreater.Tag = "";
			this.unedPctChangeGreater.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedPctChangeGreater.UseAppStyling = false;
			this.unedPctChangeGreater.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedPctChangeGreater.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulPctChangeGreater
			// 
			appearance10.TextHAlignAsString = "Right";
			appearance10.TextVAlignAsString = "Middle";
			this.ulPctChangeGreater.Appearance = appearance10;
			this.ulPctChangeGreater.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulPctChangeGreater.Location = new System.Drawing.Point(6, 224);
			this.ulPctChangeGreater.Name = "ulPctChangeGreater";
			this.ulPctChangeGreater.Size = new System.Drawing.Size(111, 18);
			this.ulPctChangeGreater.TabIndex = 35;
			this.ulPctChangeGreater.Text = "%Change ≥";
			// 
			// unedPctChangeLess
			// 
			appearance11.TextHAlignAsString = "Right";
			this.unedPctChangeLess.Appearance = appearance11;
			this.unedPctChangeLess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedPctChangeLess.Location = new System.Drawing.Point(119, 199);
			this.unedPctChangeLess.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedPctChangeLess.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedPctChangeLess.MaxValue = 1000000000;
			this.unedPctChangeLess.MinValue = -1000000000D;
			this.unedPctChangeLess.Name = "unedPctChangeLess";
			this.unedPctChangeLess.Nullable = true;
			this.unedPctChangeLess.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedPctChangeLess.PromptChar = ' ';
			this.unedPctChangeLess.Size = new System.Drawing.Size(164, 24);
			this.unedPctChangeLess.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedPctChangeLess.SpinIncrement = 1D;
			this.unedPctChangeLess.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedPctChangeLess.TabIndex = 34;
			this.unedPctChangeLess.Tag = "";
			this.unedPctChangeLess.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedPctChangeLess.UseAppStyling = false;
			this.unedPctChangeLess.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedPctChangeLess.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulPctChangeLess
			// 
			appearance12.TextHAlignAsString = "Right";
			appearance12.TextVAlignAsString = "Middle";
			this.ulPctChangeLess.Appearance = appearance12;
			this.ulPctChangeLess.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulPctChangeLess.Location = new System.Drawing.Point(6, 199);
			this.ulPctChangeLess.Name = "ulPctChangeLess";
			this.ulPctChangeLess.Size = new System.Drawing.Size(111, 18);
			this.ulPctChangeLess.TabIndex = 33;
			this.ulPctChangeLess.Text = "%Change ≤";
			// 
			// unedAbsChangeGreater
			// 
			appearance13.TextHAlignAsString = "Right";
			this.unedAbsChangeGreater.Appearance = appearance13;
			this.unedAbsChangeGreater.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedAbsChangeGreater.Location = new System.Drawing.Point(119, 174);
			this.unedAbsChangeGreater.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedAbsChangeGreater.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedAbsChangeGreater.MaxValue = 1000000000;
			this.unedAbsChangeGreater.MinValue = -1000000000D;
			this.unedAbsChangeGreater.Name = "unedAbsChangeGreater";
			this.unedAbsChangeGreater.Nullable = true;
			this.unedAbsChangeGreater.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedAbsChangeGreater.PromptChar = ' ';
			this.unedAbsChangeGreater.Size = new System.Drawing.Size(164, 24);
			this.unedAbsChangeGreater.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedAbsChangeGreater.SpinIncrement = 1D;
			this.unedAbsChangeGreater.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedAbsChangeGreater.TabIndex = 32;
			this.unedAbsChangeGreater.Tag = "";
			this.unedAbsChangeGreater.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedAbsChangeGreater.UseAppStyling = false;
			this.unedAbsChangeGreater.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedAbsChangeGreater.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulAbsChangeGreater
			// 
			appearance14.TextHAlignAsString = "Right";
			appearance14.TextVAlignAsString = "Middle";
			this.ulAbsChangeGreater.Appearance = appearance14;
			this.ulAbsChangeGreater.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulAbsChangeGreater.Location = new System.Drawing.Point(6, 174);
			this.ulAbsChangeGreater.Name = "ulAbsChangeGreater";
			this.ulAbsChangeGreater.Size = new System.Drawing.Size(111, 18);
			this.ulAbsChangeGreater.TabIndex = 31;
			this.ulAbsChangeGreater.Text = "Abs. Change ≥";
			// 
			// unedAbsChangeLess
			// 
			appearance15.TextHAlignAsString = "Right";
			this.unedAbsChangeLess.Appearance = appearance15;
			this.unedAbsChangeLess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedAbsChangeLess.Location = new System.Drawing.Point(119, 149);
			this.unedAbsChangeLess.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedAbsChangeLess.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedAbsChangeLess.MaxValue = 1000000000;
			this.unedAbsChangeLess.MinValue = -1000000000D;
			this.unedAbsChangeLess.Name = "unedAbsChangeLess";
			this.unedAbsChangeLess.Nullable = true;
			this.unedAbsChangeLess.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedAbsChangeLess.PromptChar = ' ';
			this.unedAbsChangeLess.Size = new System.Drawing.Size(164, 24);
			this.unedAbsChangeLess.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedAbsChangeLess.SpinIncrement = 1D;
			this.unedAbsChangeLess.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedAbsChangeLess.TabIndex = 30;
			this.unedAbsChangeLess.Tag = "";
			this.unedAbsChangeLess.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedAbsChangeLess.UseAppStyling = false;
			this.unedAbsChangeLess.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedAbsChangeLess.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulAbsChangeLess
			// 
			appearance16.TextHAlignAsString = "Right";
			appearance16.TextVAlignAsString = "Middle";
			this.ulAbsChangeLess.Appearance = appearance16;
			this.ulAbsChangeLess.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulAbsChangeLess.Location = new System.Drawing.Point(6, 149);
			this.ulAbsChangeLess.Name = "ulAbsChangeLess";
			this.ulAbsChangeLess.Size = new System.Drawing.Size(111, 18);
			this.ulAbsChangeLess.TabIndex = 29;
			this.ulAbsChangeLess.Text = "Abs. Change ≤";
			// 
			// unedChangeGreater
			// 
			appearance17.TextHAlignAsString = "Right";
			this.unedChangeGreater.Appearance = appearance17;
			this.unedChangeGreater.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedChangeGreater.Location = new System.Drawing.Point(119, 124);
			this.unedChangeGreater.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedChangeGreater.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedChangeGreater.MaxValue = 1000000000;
			this.unedChangeGreater.MinValue = -1000000000D;
			this.unedChangeGreater.Name = "unedChangeGreater";
			this.unedChangeGreater.Nullable = true;
			this.unedChangeGreater.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedChangeGreater.PromptChar = ' ';
			this.unedChangeGreater.Size = new System.Drawing.Size(164, 24);
			this.unedChangeGreater.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedChangeGreater.SpinIncrement = 1D;
			this.unedChangeGreater.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedChangeGreater.TabIndex = 28;
			this.unedChangeGreater.Tag = "";
			this.unedChangeGreater.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedChangeGreater.UseAppStyling = false;
			this.unedChangeGreater.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedChangeGreater.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulChangeGreater
			// 
			appearance18.TextHAlignAsString = "Right";
			appearance18.TextVAlignAsString = "Middle";
			this.ulChangeGreater.Appearance = appearance18;
			this.ulChangeGreater.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulChangeGreater.Location = new System.Drawing.Point(6, 124);
			this.ulChangeGreater.Name = "ulChangeGreater";
			this.ulChangeGreater.Size = new System.Drawing.Size(111, 18);
			this.ulChangeGreater.TabIndex = 27;
			this.ulChangeGreater.Text = "Change ≥";
			// 
			// unedChangeLess
			// 
			appearance19.TextHAlignAsString = "Right";
			this.unedChangeLess.Appearance = appearance19;
			this.unedChangeLess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedChangeLess.Location = new System.Drawing.Point(119, 99);
			this.unedChangeLess.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedChangeLess.MaskInput = "nnn,nnn,nnn,nnn.nn";
			this.unedChangeLess.MaxValue = 1000000000;
			this.unedChangeLess.MinValue = -1000000000D;
			this.unedChangeLess.Name = "unedChangeLess";
			this.unedChangeLess.Nullable = true;
			this.unedChangeLess.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedChangeLess.PromptChar = ' ';
			this.unedChangeLess.Size = new System.Drawing.Size(164, 24);
			this.unedChangeLess.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedChangeLess.SpinIncrement = 1D;
			this.unedChangeLess.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedChangeLess.TabIndex = 26;
			this.unedChangeLess.Tag = "";
			this.unedChangeLess.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedChangeLess.UseAppStyling = false;
			this.unedChangeLess.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedChangeLess.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulChangeLess
			// 
			appearance20.TextHAlignAsString = "Right";
			appearance20.TextVAlignAsString = "Middle";
			this.ulChangeLess.Appearance = appearance20;
			this.ulChangeLess.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulChangeLess.Location = new System.Drawing.Point(6, 99);
			this.ulChangeLess.Name = "ulChangeLess";
			this.ulChangeLess.Size = new System.Drawing.Size(111, 18);
			this.ulChangeLess.TabIndex = 25;
			this.ulChangeLess.Text = "Change ≤";
			// 
			// unedVolumeGreater
			// 
			appearance21.TextHAlignAsString = "Right";
			this.unedVolumeGreater.Appearance = appearance21;
			this.unedVolumeGreater.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedVolumeGreater.Location = new System.Drawing.Point(119, 74);
			this.unedVolumeGreater.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedVolumeGreater.MaskInput = "nnn,nnn,nnn,nnn";
			this.unedVolumeGreater.MaxValue = 1000000000;
			this.unedVolumeGreater.MinValue = 0D;
			this.unedVolumeGreater.Name = "unedVolumeGreater";
			this.unedVolumeGreater.Nullable = true;
			this.unedVolumeGreater.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedVolumeGreater.PromptChar = ' ';
			this.unedVolumeGreater.Size = new System.Drawing.Size(164, 24);
			this.unedVolumeGreater.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedVolumeGreater.SpinIncrement = 100;
			this.unedVolumeGreater.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedVolumeGreater.TabIndex = 24;
			this.unedVolumeGreater.Tag = "";
			this.unedVolumeGreater.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedVolumeGreater.UseAppStyling = false;
			this.unedVolumeGreater.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedVolumeGreater.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulVolumeGreater
			// 
			appearance22.TextHAlignAsString = "Right";
			appearance22.TextVAlignAsString = "Middle";
			this.ulVolumeGreater.Appearance = appearance22;
			this.ulVolumeGreater.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulVolumeGreater.Location = new System.Drawing.Point(6, 74);
			this.ulVolumeGreater.Name = "ulVolumeGreater";
			this.ulVolumeGreater.Size = new System.Drawing.Size(111, 18);
			this.ulVolumeGreater.TabIndex = 23;
			this.ulVolumeGreater.Text = "Volume ≥";
			// 
			// unedVolumeLess
			// 
			appearance23.TextHAlignAsString = "Right";
			this.unedVolumeLess.Appearance = appearance23;
			this.unedVolumeLess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.unedVolumeLess.Location = new System.Drawing.Point(119, 49);
			this.unedVolumeLess.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.unedVolumeLess.MaskInput = "nnn,nnn,nnn,nnn";
			this.unedVolumeLess.MaxValue = 1000000000;
			this.unedVolumeLess.MinValue = 0D;
			this.unedVolumeLess.Name = "unedVolumeLess";
			this.unedVolumeLess.Nullable = true;
			this.unedVolumeLess.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.unedVolumeLess.PromptChar = ' ';
			this.unedVolumeLess.Size = new System.Drawing.Size(164, 24);
			this.unedVolumeLess.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.unedVolumeLess.SpinIncrement = 100;
			this.unedVolumeLess.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
			this.unedVolumeLess.TabIndex = 22;
			this.unedVolumeLess.Tag = "1";
			this.unedVolumeLess.TextRenderingMode = Infragistics.Win.TextRenderingMode.GdiPlus;
			this.unedVolumeLess.UseAppStyling = false;
			this.unedVolumeLess.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.unedVolumeLess.ValueChanged += new System.EventHandler(this.UpdateFilter);
			// 
			// ulVolumeLess
			// 
			appearance24.TextHAlignAsString = "Right";
			appearance24.TextVAlignAsString = "Middle";
			this.ulVolumeLess.Appearance = appearance24;
			this.ulVolumeLess.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ulVolumeLess.Location = new System.Drawing.Point(6, 49);
			this.ulVolumeLess.Name = "ulVolumeLess";
			this.ulVolumeLess.Size = new System.Drawing.Size(111, 18);
			this.ulVolumeLess.TabIndex = 21;
			this.ulVolumeLess.Text = "Volume ≤";
			// 
			// lblListName
			// 
			appearance25.TextHAlignAsString = "Left";
			appearance25.TextVAlignAsString = "Middle";
			this.lblListName.Appearance = appearance25;
			this.lblListName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblListName.Location = new System.Drawing.Point(6, 19);
			this.lblListName.Name = "lblListName";
			this.lblListName.Size = new System.Drawing.Size(53, 18);
			this.lblListName.TabIndex = 18;
			this.lblListName.Text = "List:";
			// 
			// cmbExchange
			// 
			this.cmbExchange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbExchange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmbExchange.FormattingEnabled = true;
			this.cmbExchange.Location = new System.Drawing.Point(77, 19);
			this.cmbExchange.MaxDropDownItems = 20;
			this.cmbExchange.Name = "cmbExchange";
			this.cmbExchange.Size = new System.Drawing.Size(209, 21);
			this.cmbExchange.TabIndex = 1;
			this.cmbExchange.DropDown += new System.EventHandler(this.cmbExchange_DropDown);
			this.cmbExchange.SelectedIndexChanged += new System.EventHandler(this.cmbExchange_SelectedIndexChanged);
			// 
			// TopTenPreferencesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ultraGroupBox1);
			this.Name = "TopTenPreferencesForm";
			this.Size = new System.Drawing.Size(301, 391);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ultraGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.unedLastGreater)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedLastLess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsPctChangeGreater)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsPctChangeLess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedPctChangeGreater)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedPctChangeLess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsChangeGreater)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedAbsChangeLess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedChangeGreater)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedChangeLess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedVolumeGreater)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unedVolumeLess)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private UltraLabel lblListName;
        /// <summary>
        /// Bound to TopLists, with Text as the display member and ListName as the value member.
        /// </summary>
        public ComboBox cmbExchange;
        public UltraNumericEditor unedLastGreater;
        private UltraLabel ulLastGreater;
        public UltraNumericEditor unedLastLess;
        private UltraLabel ulLastLess;
        public UltraNumericEditor unedAbsPctChangeGreater;
        private UltraLabel ulAbsPctChangeGreater;
        public UltraNumericEditor unedAbsPctChangeLess;
        private UltraLabel ulAbsPctChangeLess;
        public UltraNumericEditor unedPctChangeGreater;
        private UltraLabel ulPctChangeGreater;
        public UltraNumericEditor unedPctChangeLess;
        private UltraLabel ulPctChangeLess;
        public UltraNumericEditor unedAbsChangeGreater;
        private UltraLabel ulAbsChangeGreater;
        public UltraNumericEditor unedAbsChangeLess;
        private UltraLabel ulAbsChangeLess;
        public UltraNumericEditor unedChangeGreater;
        private UltraLabel ulChangeGreater;
        public UltraNumericEditor unedChangeLess;
        private UltraLabel ulChangeLess;
        public UltraNumericEditor unedVolumeGreater;
        private UltraLabel ulVolumeGreater;
        /// <summary>
        /// Every editor in this block has its Tag set to its filter type's int by the constructor.
        /// The two volume editors take whole numbers from 0 up. The others accept two decimals and
        /// negative values.
        /// </summary>
        public UltraNumericEditor unedVolumeLess;
        private UltraLabel ulVolumeLess;
        private UltraButton btnClearAll;
        private UltraButton btnClearThis;
    }
}
