namespace caltaVan.UI.WatchList
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Appearance = Infragistics.Win.Appearance;
    using AutoCompleteMode = Infragistics.Win.AutoCompleteMode;
    public class UltraGridUtil
    {
        public static UltraGrid GetGridViewTemplate(IContainer components)
        {
            UltraGrid ultraGrid1 = new UltraGrid();
            Infragistics.Win.UltraWinDataSource.UltraDataSource watchlistDataSet = new Infragistics.Win.UltraWinDataSource.UltraDataSource(components);
            Appearance appearance35 = new Appearance();
            UltraGridBand watchlistBand = new UltraGridBand("Symbols", -1);
            UltraGridColumn tableidBaseColumn1 = new UltraGridColumn("TableID");
            UltraGridColumn symbolBaseColumn1 = new UltraGridColumn("Symbol");
            UltraGridColumn symCodeBaseColumn1 = new UltraGridColumn("SymCode");
            UltraGridColumn exchangeBaseColumn1 = new UltraGridColumn("Exchange");
            UltraGridColumn descriptionBaseColumn1 = new UltraGridColumn("Description");
            UltraGridColumn baseTimeBaseColumn1 = new UltraGridColumn("BaseTime");
            UltraGridColumn prDisplayBaseColumn1 = new UltraGridColumn("PrDisplay");
            UltraGridColumn voDisplayBaseColumn1 = new UltraGridColumn("VoDisplay");
            UltraGridColumn undefinedBaseColumn1 = new UltraGridColumn("Undefined");
            UltraGridColumn referenceTimeBaseColumn1 = new UltraGridColumn("ReferenceTime");
            UltraGridColumn bidBaseColumn1 = new UltraGridColumn("Bid");
            UltraGridColumn bidSzBaseColumn1 = new UltraGridColumn("BidSz");
            UltraGridColumn askBaseColumn1 = new UltraGridColumn("Ask");
            UltraGridColumn askSzBaseColumn1 = new UltraGridColumn("AskSz");
            UltraGridColumn timeBaseColumn1 = new UltraGridColumn("Time");
            UltraGridColumn lastBaseColumn1 = new UltraGridColumn("Last");
            UltraGridColumn tVolumeBaseColumn1 = new UltraGridColumn("tVolume");
            UltraGridColumn cVolumeBaseColumn1 = new UltraGridColumn("cVolume");
            UltraGridColumn tTimeBaseColumn1 = new UltraGridColumn("tTime");
            UltraGridColumn qTimeBaseColumn1 = new UltraGridColumn("qTime");
            UltraGridColumn timingBaseColumn1 = new UltraGridColumn("Timing");
            UltraGridColumn dayOpBaseColumn1 = new UltraGridColumn("DayOp");
            UltraGridColumn dayHiBaseColumn1 = new UltraGridColumn("DayHi");
            UltraGridColumn dayLoBaseColumn1 = new UltraGridColumn("DayLo");
            UltraGridColumn yearHiBaseColumn1 = new UltraGridColumn("YearHi");
            UltraGridColumn yearLoBaseColumn1 = new UltraGridColumn("YearLo");
            UltraGridColumn debugMsgIDBaseColumn1 = new UltraGridColumn("Debug_MsgID");
            Appearance appearance36 = new Appearance();
            Appearance appearance37 = new Appearance();
            Appearance appearance38 = new Appearance();
            Appearance appearance41 = new Appearance();
            Appearance appearance42 = new Appearance();
            Appearance appearance43 = new Appearance();
            Appearance appearance44 = new Appearance();
            Appearance appearance45 = new Appearance();
            Appearance appearance46 = new Appearance();
            Appearance appearance47 = new Appearance();
            Appearance appearance48 = new Appearance();
            Appearance appearance49 = new Appearance();
            Appearance appearance50 = new Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn tableidBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("TableID");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn symbolBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Symbol");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn symCodeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("SymCode");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn exchangeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Exchange");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn descriptionBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Description");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn baseTimeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("BaseTime");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn prDisplayBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("PrDisplay");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn voDisplayBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("VoDisplay");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn undefinedBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Undefined");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn referenceTimeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("ReferenceTime");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn bidBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Bid");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn bidSzBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("BidSz");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn askBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Ask");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn askSzBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("AskSz");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn timeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Time");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn lastBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Last");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn tVolumeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("tVolume");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cVolumeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cVolume");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn tTimeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("tTime");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn qTimeBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("qTime");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn timingBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Timing");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dayOpBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DayOp");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dayHiBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DayHi");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn dayLoBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DayLo");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn yearHiBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("YearHi");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn yearLoBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("YearLo");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn debugMsgIDBaseColumn = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Debug_MsgID");

            ultraGrid1.DataSource = watchlistDataSet;
            appearance35.BackColor = System.Drawing.Color.Black;
            appearance35.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            appearance35.ForeColor = System.Drawing.Color.White;
            ultraGrid1.DisplayLayout.Appearance = appearance35;

            tableidBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            tableidBaseColumn1.Header.VisiblePosition = 0;
            tableidBaseColumn1.Hidden = true;

            symbolBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            symbolBaseColumn1.Header.VisiblePosition = 1;

            symCodeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            symCodeBaseColumn1.CellActivation = Activation.Disabled;
            symCodeBaseColumn1.Header.VisiblePosition = 2;
            symCodeBaseColumn1.Hidden = true;

            exchangeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            exchangeBaseColumn1.CellActivation = Activation.Disabled;
            exchangeBaseColumn1.Header.VisiblePosition = 3;

            descriptionBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            descriptionBaseColumn1.CellActivation = Activation.Disabled;
            descriptionBaseColumn1.Header.VisiblePosition = 4;

            baseTimeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            baseTimeBaseColumn1.CellActivation = Activation.Disabled;
            baseTimeBaseColumn1.Header.VisiblePosition = 5;

            prDisplayBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            prDisplayBaseColumn1.CellActivation = Activation.Disabled;
            prDisplayBaseColumn1.Header.VisiblePosition = 6;

            voDisplayBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            voDisplayBaseColumn1.CellActivation = Activation.Disabled;
            voDisplayBaseColumn1.Header.VisiblePosition = 7;

            undefinedBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            undefinedBaseColumn1.CellActivation = Activation.Disabled;
            undefinedBaseColumn1.Header.VisiblePosition = 8;

            referenceTimeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            referenceTimeBaseColumn1.CellActivation = Activation.Disabled;
            referenceTimeBaseColumn1.Header.VisiblePosition = 9;

            bidBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            bidBaseColumn1.CellActivation = Activation.Disabled;
            bidBaseColumn1.Header.VisiblePosition = 10;

            bidSzBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            bidSzBaseColumn1.CellActivation = Activation.Disabled;
            bidSzBaseColumn1.Header.VisiblePosition = 11;

            askBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            askBaseColumn1.CellActivation = Activation.Disabled;
            askBaseColumn1.Header.VisiblePosition = 12;

            askSzBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            askSzBaseColumn1.CellActivation = Activation.Disabled;
            askSzBaseColumn1.Header.VisiblePosition = 13;

            timeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            timeBaseColumn1.CellActivation = Activation.Disabled;
            timeBaseColumn1.Header.VisiblePosition = 14;

            lastBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            lastBaseColumn1.CellActivation = Activation.Disabled;
            lastBaseColumn1.Header.VisiblePosition = 15;

            tVolumeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            tVolumeBaseColumn1.CellActivation = Activation.Disabled;
            tVolumeBaseColumn1.Header.VisiblePosition = 16;

            cVolumeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            cVolumeBaseColumn1.CellActivation = Activation.Disabled;
            cVolumeBaseColumn1.Header.VisiblePosition = 17;

            tTimeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            tTimeBaseColumn1.CellActivation = Activation.Disabled;
            tTimeBaseColumn1.Header.VisiblePosition = 18;

            qTimeBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            qTimeBaseColumn1.CellActivation = Activation.Disabled;
            qTimeBaseColumn1.Header.VisiblePosition = 19;

            timingBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            timingBaseColumn1.CellActivation = Activation.Disabled;
            timingBaseColumn1.Header.VisiblePosition = 20;

            dayOpBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            dayOpBaseColumn1.CellActivation = Activation.Disabled;
            dayOpBaseColumn1.Header.VisiblePosition = 21;

            dayHiBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            dayHiBaseColumn1.CellActivation = Activation.Disabled;
            dayHiBaseColumn1.Header.VisiblePosition = 22;

            dayLoBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            dayLoBaseColumn1.CellActivation = Activation.Disabled;
            dayLoBaseColumn1.Header.VisiblePosition = 23;

            yearHiBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            yearHiBaseColumn1.CellActivation = Activation.Disabled;
            yearHiBaseColumn1.Header.VisiblePosition = 24;

            yearLoBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            yearLoBaseColumn1.CellActivation = Activation.Disabled;
            yearLoBaseColumn1.Header.VisiblePosition = 25;

            debugMsgIDBaseColumn1.AutoCompleteMode = AutoCompleteMode.Append;
            debugMsgIDBaseColumn1.CellActivation = Activation.Disabled;
            debugMsgIDBaseColumn1.Header.VisiblePosition = 26;

            watchlistBand.Columns.AddRange(new object[] {tableidBaseColumn1,symbolBaseColumn1,symCodeBaseColumn1,exchangeBaseColumn1,descriptionBaseColumn1,baseTimeBaseColumn1,prDisplayBaseColumn1,voDisplayBaseColumn1,undefinedBaseColumn1,referenceTimeBaseColumn1,bidBaseColumn1,bidSzBaseColumn1,askBaseColumn1,askSzBaseColumn1,timeBaseColumn1,lastBaseColumn1,tVolumeBaseColumn1,cVolumeBaseColumn1,tTimeBaseColumn1,qTimeBaseColumn1,timingBaseColumn1,dayOpBaseColumn1,dayHiBaseColumn1,dayLoBaseColumn1,yearHiBaseColumn1,yearLoBaseColumn1,debugMsgIDBaseColumn1});

            appearance36.BackColor = Color.FromArgb(177, 184, 221);
            appearance36.ForeColor = Color.Black;
            watchlistBand.Override.HeaderAppearance = appearance36;

            appearance37.BackColor = Color.Black;
            watchlistBand.Override.RowAppearance = appearance37;
            ultraGrid1.DisplayLayout.BandsSerializer.Add(watchlistBand);
            ultraGrid1.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            ultraGrid1.DisplayLayout.CaptionVisible = DefaultableBoolean.False;

            appearance38.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance38.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance38.BackGradientStyle = GradientStyle.Vertical;
            appearance38.BorderColor = System.Drawing.SystemColors.Window;
            ultraGrid1.DisplayLayout.GroupByBox.Appearance = appearance38;

            appearance41.ForeColor = System.Drawing.SystemColors.GrayText;
            ultraGrid1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance41;
            ultraGrid1.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            ultraGrid1.DisplayLayout.GroupByBox.Hidden = true;

            appearance42.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance42.BackColor2 = System.Drawing.SystemColors.Control;
            appearance42.BackGradientStyle = GradientStyle.Horizontal;
            appearance42.ForeColor = System.Drawing.SystemColors.GrayText;
            ultraGrid1.DisplayLayout.GroupByBox.PromptAppearance = appearance42;
            ultraGrid1.DisplayLayout.MaxColScrollRegions = 1;
            appearance43.BackColor = System.Drawing.Color.Black;
            appearance43.ForeColor = System.Drawing.SystemColors.HighlightText;
            ultraGrid1.DisplayLayout.Override.ActiveRowAppearance = appearance43;
            appearance44.BackColor = System.Drawing.Color.Black;
            appearance44.BorderColor = Color.FromArgb(64, 64, 64);
            ultraGrid1.DisplayLayout.Override.ActiveCellAppearance = appearance44;
            ultraGrid1.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Solid;
            ultraGrid1.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Solid;
            appearance45.BackColor = System.Drawing.SystemColors.Window;
            ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance45;
            appearance46.BorderColor = Color.FromArgb(64, 64, 64);
            appearance46.TextTrimming = TextTrimming.EllipsisCharacter;
            ultraGrid1.DisplayLayout.Override.CellAppearance = appearance46;
            ultraGrid1.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            ultraGrid1.DisplayLayout.Override.CellPadding = 0;
            appearance47.BackColor = System.Drawing.SystemColors.Control;
            appearance47.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance47.BackGradientAlignment = GradientAlignment.Element;
            appearance47.BackGradientStyle = GradientStyle.Horizontal;
            appearance47.BorderColor = System.Drawing.SystemColors.Window;
            ultraGrid1.DisplayLayout.Override.GroupByRowAppearance = appearance47;
            appearance48.TextHAlignAsString = "Left";
            ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance48;
            ultraGrid1.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            ultraGrid1.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;

            ultraGrid1.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            appearance49.BackColor = Color.Transparent;
            appearance49.BorderColor = Color.FromArgb(255, 59, 255);
            appearance49.ForeColor = System.Drawing.SystemColors.HighlightText;
            ultraGrid1.DisplayLayout.Override.SelectedRowAppearance = appearance49;
            appearance50.BackColor = System.Drawing.SystemColors.ControlLight;
            ultraGrid1.DisplayLayout.Override.TemplateAddRowAppearance = appearance50;

            ultraGrid1.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            ultraGrid1.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            ultraGrid1.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            ultraGrid1.Font = new Font("Arial", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ultraGrid1.Location = new Point(3, 156);
            ultraGrid1.Name = "ultraGrid" + Guid.NewGuid().ToString("N");
            ultraGrid1.Size = new Size(600, 300);
            ultraGrid1.TabIndex = 2;

            tableidBaseColumn.DataType = typeof(int);
            symCodeBaseColumn.DataType = typeof(int);
            baseTimeBaseColumn.DataType = typeof(ulong);
            prDisplayBaseColumn.DataType = typeof(int);
            voDisplayBaseColumn.DataType = typeof(int);
            undefinedBaseColumn.DataType = typeof(int);
            bidBaseColumn.DataType = typeof(double);
            bidSzBaseColumn.DataType = typeof(double);
            askBaseColumn.DataType = typeof(double);
            askSzBaseColumn.DataType = typeof(double);
            lastBaseColumn.DataType = typeof(double);
            tVolumeBaseColumn.DataType = typeof(int);
            cVolumeBaseColumn.DataType = typeof(int);
            tTimeBaseColumn.DataType = typeof(int);
            qTimeBaseColumn.DataType = typeof(int);
            debugMsgIDBaseColumn.DataType = typeof(int);

            watchlistDataSet.Band.Columns.AddRange(new object[] {tableidBaseColumn,symbolBaseColumn,symCodeBaseColumn,exchangeBaseColumn,descriptionBaseColumn,baseTimeBaseColumn,prDisplayBaseColumn,voDisplayBaseColumn,undefinedBaseColumn,referenceTimeBaseColumn,bidBaseColumn,bidSzBaseColumn,askBaseColumn,askSzBaseColumn,timeBaseColumn,lastBaseColumn,tVolumeBaseColumn,cVolumeBaseColumn,tTimeBaseColumn,qTimeBaseColumn,timingBaseColumn,dayOpBaseColumn,dayHiBaseColumn,dayLoBaseColumn,yearHiBaseColumn,yearLoBaseColumn,debugMsgIDBaseColumn});
            watchlistDataSet.Band.Key = "Symbols";
            ultraGrid1.Dock = DockStyle.Fill;

            return ultraGrid1;
        }
    }
}
