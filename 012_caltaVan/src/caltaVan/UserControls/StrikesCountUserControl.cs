/*
 * A Windows Forms user control with two dropdowns: one for a strikes count and one for a column
 * set. InitializeComponent creates and lays out both dropdowns, and the constructor then binds
 * each one to a one-column string table. The constructor also starts the strikes dropdown on its
 * last row. Only changes to the strikes dropdown are passed on, as text, through OnValueChanged.
 */
using Infragistics.Win.Misc;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Appearance = Infragistics.Win.Appearance;

namespace caltaVan.UserControls;

public class StrikesCountUserControl : UserControl
{
    private IContainer? components = null;
    private Infragistics.Win.UltraWinGrid.UltraCombo? ultraComboStrikesCount;
    private UltraLabel? ultraLabel1;
    private UltraLabel? ultraLabel2;
    private Infragistics.Win.UltraWinGrid.UltraCombo ultraCombo1;

    /// <summary>
    /// Raised with the chosen strikes text, such as "4" or "ALL".
    /// </summary>
    public event EventHandler<string>? OnValueChanged;

    public StrikesCountUserControl()
    {
        InitializeComponent();

        DataTable strikesCountDataSource = new();
        strikesCountDataSource.Columns.Add("Value", typeof(string));
        // Adds 2, 4, 6, 8, 10, 12 and 14, which are stored as strings because the column is typed
        // string.
        for (int i = 2; i < 15; i += 2)
        {
            strikesCountDataSource.Rows.Add(i);
        }
        strikesCountDataSource.Rows.Add("ALL");
        // The field is only assigned in InitializeComponent, so that call must come before this
        // line.
        ultraComboStrikesCount!.DataSource = strikesCountDataSource;
        ultraComboStrikesCount.DisplayMember = "Value";
        ultraComboStrikesCount.ValueMember = "Value";


        DataTable typeDataSource = new();
        typeDataSource.Columns.Add("Value", typeof(string));

        typeDataSource.Rows.Add("Basic");
        typeDataSource.Rows.Add("Main Greeks");
        typeDataSource.Rows.Add("All Greeks");

        ultraCombo1.DataSource = typeDataSource;
        ultraCombo1.DisplayMember = "Value";
        ultraCombo1.ValueMember = "Value";

        ultraComboStrikesCount.DisplayLayout.Bands[0].ColHeadersVisible = false;
        ultraComboStrikesCount.DisplayLayout.Bands[0].Columns[0].Width = 65;
        ultraComboStrikesCount.DisplayLayout.Bands[0].Override.DefaultRowHeight = 15;
        // The last row is "ALL", so "ALL" is the starting choice.
        ultraComboStrikesCount.ActiveRow = ultraComboStrikesCount.Rows[ultraComboStrikesCount.Rows.Count - 1];
    }

    private void ultraComboStrikesCount_ValueChanged(object sender, EventArgs e)
    {
        // Display and value members are both "Value", so the text passed on matches what the user
        // sees.
        OnValueChanged?.Invoke(this, ultraComboStrikesCount!.Value!.ToString()!);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ultraComboStrikesCount = new Infragistics.Win.UltraWinGrid.UltraCombo();
        ultraLabel1 = new UltraLabel();
        ultraLabel2 = new UltraLabel();
        ultraCombo1 = new Infragistics.Win.UltraWinGrid.UltraCombo();
        ((ISupportInitialize)ultraComboStrikesCount).BeginInit();
        ((ISupportInitialize)ultraCombo1).BeginInit();
        SuspendLayout();
        // 
        // ultraComboStrikesCount
        // 
        ultraComboStrikesCount.AutoSize = false;
        Appearance appearance8 = new Appearance();
        appearance8.BackColor = SystemColors.Window;
        appearance8.BorderColor = SystemColors.InactiveCaption;
        ultraComboStrikesCount.DisplayLayout.Appearance = appearance8;
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn73 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("1");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn74 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("2");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn75 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("3");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn76 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("4");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn77 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("5");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn78 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("6");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn79 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("7");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn80 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("8");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn81 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("9");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn82 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("10");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn96 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ALL");
        ultraGridColumn73.Header.VisiblePosition = 0;
        ultraGridColumn74.Header.VisiblePosition = 1;
        ultraGridColumn75.Header.VisiblePosition = 2;
        ultraGridColumn76.Header.VisiblePosition = 3;
        ultraGridColumn77.Header.VisiblePosition = 4;
        ultraGridColumn78.Header.VisiblePosition = 5;
        ultraGridColumn79.Header.VisiblePosition = 6;
        ultraGridColumn80.Header.VisiblePosition = 7;
        ultraGridColumn81.Header.VisiblePosition = 8;
        ultraGridColumn82.Header.VisiblePosition = 9;
        ultraGridColumn96.Header.VisiblePosition = 10;
        Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand16 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
        ultraGridBand16.Columns.AddRange(new object[] { ultraGridColumn73, ultraGridColumn74, ultraGridColumn75, ultraGridColumn76, ultraGridColumn77, ultraGridColumn78, ultraGridColumn79, ultraGridColumn80, ultraGridColumn81, ultraGridColumn82, ultraGridColumn96 });
        ultraComboStrikesCount.DisplayLayout.BandsSerializer.Add(ultraGridBand16);
        ultraComboStrikesCount.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        ultraComboStrikesCount.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
        Appearance appearance9 = new Appearance();
        appearance9.BackColor = SystemColors.ActiveBorder;
        appearance9.BackColor2 = SystemColors.ControlDark;
        appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
        appearance9.BorderColor = SystemColors.Window;
        ultraComboStrikesCount.DisplayLayout.GroupByBox.Appearance = appearance9;
        Appearance appearance10 = new Appearance();
        appearance10.ForeColor = SystemColors.GrayText;
        ultraComboStrikesCount.DisplayLayout.GroupByBox.BandLabelAppearance = appearance10;
        ultraComboStrikesCount.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        Appearance appearance11 = new Appearance();
        appearance11.BackColor = SystemColors.ControlLightLight;
        appearance11.BackColor2 = SystemColors.Control;
        appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
        appearance11.ForeColor = SystemColors.GrayText;
        ultraComboStrikesCount.DisplayLayout.GroupByBox.PromptAppearance = appearance11;
        ultraComboStrikesCount.DisplayLayout.MaxColScrollRegions = 1;
        ultraComboStrikesCount.DisplayLayout.MaxRowScrollRegions = 1;
        Appearance appearance12 = new Appearance();
        appearance12.BackColor = SystemColors.Window;
        appearance12.ForeColor = SystemColors.ControlText;
        ultraComboStrikesCount.DisplayLayout.Override.ActiveCellAppearance = appearance12;
        Appearance appearance13 = new Appearance();
        appearance13.BackColor = SystemColors.Highlight;
        appearance13.ForeColor = SystemColors.HighlightText;
        ultraComboStrikesCount.DisplayLayout.Override.ActiveRowAppearance = appearance13;
        ultraComboStrikesCount.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
        ultraComboStrikesCount.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
        Appearance appearance14 = new Appearance();
        appearance14.BackColor = SystemColors.Window;
        ultraComboStrikesCount.DisplayLayout.Override.CardAreaAppearance = appearance14;
        Appearance appearance15 = new Appearance();
        appearance15.BorderColor = Color.Silver;
        appearance15.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
        ultraComboStrikesCount.DisplayLayout.Override.CellAppearance = appearance15;
        ultraComboStrikesCount.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
        ultraComboStrikesCount.DisplayLayout.Override.CellPadding = 0;
        Appearance appearance16 = new Appearance();
        appearance16.BackColor = SystemColors.Control;
        appearance16.BackColor2 = SystemColors.ControlDark;
        appearance16.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
        appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
        appearance16.BorderColor = SystemColors.Window;
        ultraComboStrikesCount.DisplayLayout.Override.GroupByRowAppearance = appearance16;
        Appearance appearance17 = new Appearance();
        appearance17.TextHAlignAsString = "Left";
        ultraComboStrikesCount.DisplayLayout.Override.HeaderAppearance = appearance17;
        ultraComboStrikesCount.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
        ultraComboStrikesCount.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
        Appearance appearance18 = new Appearance();
        appearance18.BackColor = SystemColors.Window;
        appearance18.BorderColor = Color.Silver;
        ultraComboStrikesCount.DisplayLayout.Override.RowAppearance = appearance18;
        ultraComboStrikesCount.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
        Appearance appearance20 = new Appearance();
        appearance20.BackColor = SystemColors.ControlLight;
        ultraComboStrikesCount.DisplayLayout.Override.TemplateAddRowAppearance = appearance20;
        ultraComboStrikesCount.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
        ultraComboStrikesCount.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
        ultraComboStrikesCount.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
        ultraComboStrikesCount.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
        ultraComboStrikesCount.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        ultraComboStrikesCount.Location = new Point(52, 0);
        ultraComboStrikesCount.Margin = new Padding(0);
        ultraComboStrikesCount.Name = "ultraComboStrikesCount";
        ultraComboStrikesCount.Size = new Size(70, 23);
        ultraComboStrikesCount.TabIndex = 4;
        ultraComboStrikesCount.ValueChanged += ultraComboStrikesCount_ValueChanged;
        // 
        // ultraLabel1
        // 
        Appearance appearance16s = new Appearance();
        appearance16s.TextVAlignAsString = "Middle";
        ultraLabel1.Appearance = appearance16s;
        ultraLabel1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        ultraLabel1.Location = new Point(0, 0);
        ultraLabel1.Margin = new Padding(0);
        ultraLabel1.Name = "ultraLabel1";
        ultraLabel1.Size = new Size(52, 23);
        ultraLabel1.TabIndex = 5;
        ultraLabel1.Text = "Strikes:";
        // 
        // ultraLabel2
        // 
        Appearance appearance17s = new Appearance();
        appearance17s.TextVAlignAsString = "Middle";
        ultraLabel2.Appearance = appearance17s;
        ultraLabel2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        ultraLabel2.Location = new Point(142, 1);
        ultraLabel2.Margin = new Padding(0);
        ultraLabel2.Name = "ultraLabel2";
        ultraLabel2.Size = new Size(74, 23);
        ultraLabel2.TabIndex = 7;
        ultraLabel2.Text = "Columns:";
        ultraCombo1.AutoSize = false;
        Appearance appearance1 = new Appearance();
        appearance1.BackColor = SystemColors.Window;
        appearance1.BorderColor = SystemColors.InactiveCaption;
        ultraCombo1.DisplayLayout.Appearance = appearance1;
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("1");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("2");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("3");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("4");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("5");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("6");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("7");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("8");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("9");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("10");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ALL");
        ultraGridColumn1.Header.VisiblePosition = 0;
        ultraGridColumn2.Header.VisiblePosition = 1;
        ultraGridColumn3.Header.VisiblePosition = 2;
        ultraGridColumn4.Header.VisiblePosition = 3;
        ultraGridColumn5.Header.VisiblePosition = 4;
        ultraGridColumn6.Header.VisiblePosition = 5;
        ultraGridColumn7.Header.VisiblePosition = 6;
        ultraGridColumn8.Header.VisiblePosition = 7;
        ultraGridColumn9.Header.VisiblePosition = 8;
        ultraGridColumn10.Header.VisiblePosition = 9;
        ultraGridColumn11.Header.VisiblePosition = 10;
        Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
        ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn1, ultraGridColumn2, ultraGridColumn3, ultraGridColumn4, ultraGridColumn5, ultraGridColumn6, ultraGridColumn7, ultraGridColumn8, ultraGridColumn9, ultraGridColumn10, ultraGridColumn11 });
        ultraCombo1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
        ultraCombo1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        ultraCombo1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
        Appearance appearance2 = new Appearance();
        appearance2.BackColor = SystemColors.ActiveBorder;
        appearance2.BackColor2 = SystemColors.ControlDark;
        appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
        appearance2.BorderColor = SystemColors.Window;
        ultraCombo1.DisplayLayout.GroupByBox.Appearance = appearance2;
        Appearance appearance3 = new Appearance();
        appearance3.ForeColor = SystemColors.GrayText;
        ultraCombo1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
        ultraCombo1.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        Appearance appearance4 = new Appearance();
        appearance4.BackColor = SystemColors.ControlLightLight;
        appearance4.BackColor2 = SystemColors.Control;
        appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
        appearance4.ForeColor = SystemColors.GrayText;
        ultraCombo1.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
        ultraCombo1.DisplayLayout.MaxColScrollRegions = 1;
        ultraCombo1.DisplayLayout.MaxRowScrollRegions = 1;
        Appearance appearance5 = new Appearance();
        appearance5.BackColor = SystemColors.Window;
        appearance5.ForeColor = SystemColors.ControlText;
        ultraCombo1.DisplayLayout.Override.ActiveCellAppearance = appearance5;
        Appearance appearance6 = new Appearance();
        appearance6.BackColor = SystemColors.Highlight;
        appearance6.ForeColor = SystemColors.HighlightText;
        ultraCombo1.DisplayLayout.Override.ActiveRowAppearance = appearance6;
        ultraCombo1.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
        ultraCombo1.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
        Appearance appearance7 = new Appearance();
        appearance7.BackColor = SystemColors.Window;
        ultraCombo1.DisplayLayout.Override.CardAreaAppearance = appearance7;
        Appearance appearance8s = new Appearance();
        appearance8s.BorderColor = Color.Silver;
        appearance8s.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
        ultraCombo1.DisplayLayout.Override.CellAppearance = appearance8s;
        ultraCombo1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
        ultraCombo1.DisplayLayout.Override.CellPadding = 0;
        Appearance appearance9s = new Appearance();
        appearance9s.BackColor = SystemColors.Control;
        appearance9s.BackColor2 = SystemColors.ControlDark;
        appearance9s.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
        appearance9s.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
        appearance9s.BorderColor = SystemColors.Window;
        ultraCombo1.DisplayLayout.Override.GroupByRowAppearance = appearance9s;
        Appearance appearance10s = new Appearance();
        appearance10s.TextHAlignAsString = "Left";
        ultraCombo1.DisplayLayout.Override.HeaderAppearance = appearance10s;
        ultraCombo1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
        ultraCombo1.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
        Appearance appearance11s = new Appearance();
        appearance11s.BackColor = SystemColors.Window;
        appearance11s.BorderColor = Color.Silver;
        ultraCombo1.DisplayLayout.Override.RowAppearance = appearance11s;
        ultraCombo1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
        Appearance appearance13s = new Appearance();
        appearance13s.BackColor = SystemColors.ControlLight;
        ultraCombo1.DisplayLayout.Override.TemplateAddRowAppearance = appearance13s;
        ultraCombo1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
        ultraCombo1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
        ultraCombo1.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
        ultraCombo1.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
        ultraCombo1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        ultraCombo1.Location = new Point(216, 1);
        ultraCombo1.Margin = new Padding(0);
        ultraCombo1.Name = "_montageColumnsSelector";
        ultraCombo1.Size = new Size(70, 23);
        ultraCombo1.TabIndex = 6;
        // 
        // StrikesCountUserControl
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(ultraLabel2);
        Controls.Add(ultraCombo1);
        Controls.Add(ultraLabel1);
        Controls.Add(ultraComboStrikesCount);
        Margin = new Padding(4, 3, 4, 3);
        Name = "StrikesCountUserControl";
        Size = new Size(407, 24);
        ((ISupportInitialize)ultraComboStrikesCount).EndInit();
        ((ISupportInitialize)ultraCombo1).EndInit();
        ResumeLayout(false);
    }
}
