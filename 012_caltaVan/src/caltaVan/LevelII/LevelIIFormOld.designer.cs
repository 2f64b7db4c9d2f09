using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Layout;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using BaseUtils;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Data.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data.SeriesAxis;
using Infragistics.UltraChart.Data.ChartAxis;
using Infragistics.UltraChart.Data.Processing;
using Infragistics.UltraChart.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Layout;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win;
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using caltaVan.CustomControl;
using BaseUtils.Markets;
using Appearance = Infragistics.Win.Appearance;

namespace caltaVan.LevelII
{
    partial class LevelIIFormOld
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            UltraDataColumn ultraDataColumn1 = new UltraDataColumn("Column 0");
            UltraDataColumn ultraDataColumn2 = new UltraDataColumn("Column 1");
            UltraDataColumn ultraDataColumn3 = new UltraDataColumn("Column 2");
            UltraDataColumn ultraDataColumn4 = new UltraDataColumn("Column 3");
            UltraDataColumn ultraDataColumn5 = new UltraDataColumn("Column 4");
            UltraDataColumn ultraDataColumn6 = new UltraDataColumn("Column 5");
            UltraDataColumn ultraDataColumn7 = new UltraDataColumn("Column 6");
            UltraDataColumn ultraDataColumn8 = new UltraDataColumn("Column 7");
            UltraDataColumn ultraDataColumn9 = new UltraDataColumn("Column 8");
            UltraDataColumn ultraDataColumn10 = new UltraDataColumn("Column 9");
            PaintElement paintElement1 = new PaintElement();
            GradientEffect gradientEffect1 = new GradientEffect();
            GradientEffect gradientEffect2 = new GradientEffect();
            GradientEffect gradientEffect3 = new GradientEffect();
            GradientEffect gradientEffect4 = new GradientEffect();
            Appearance appBidGrid = new Appearance();
            Appearance appearance64 = new Appearance();
            Appearance appearance65 = new Appearance();
            Appearance appearance66 = new Appearance();
            Appearance appBidGridGroupByBoxBorder = new Appearance();
            Appearance appearance68 = new Appearance();
            Appearance appearance69 = new Appearance();
            Appearance appearance70 = new Appearance();
            Appearance appearance71 = new Appearance();
            Appearance appearance72 = new Appearance();
            Appearance appearance73 = new Appearance();
            GridBagConstraint gridBagConstraint1 = new GridBagConstraint();
            Appearance appAskGrid = new Appearance();
            UltraGridBand ultraGridBand2 = new UltraGridBand("", -1);
            Appearance appAskGridCellAppearance = new Appearance();
            Appearance appAskGridGroupByBoxBorder = new Appearance();
            Appearance appearance76 = new Appearance();
            Appearance appearance77 = new Appearance();
            Appearance appearance78 = new Appearance();
            Appearance appearance79 = new Appearance();
            Appearance appearance80 = new Appearance();
            Appearance appearance81 = new Appearance();
            Appearance appearance82 = new Appearance();
            Appearance appearance83 = new Appearance();
            Appearance appearance84 = new Appearance();
            Appearance appearance85 = new Appearance();
            GridBagConstraint gridBagConstraint2 = new GridBagConstraint();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LevelIIFormOld));
            this.ugvMMakersBid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ugvMMakersAsk = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ugvBagLayoutPanel2)).BeginInit();
            this.ugvBagLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucCommand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uldsMMakerChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraBidMakerChart)).BeginInit();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersBid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersAsk)).BeginInit();
            this.SuspendLayout();
            // 
            // ugvBagLayoutPanel2
            // 
            this.ugvBagLayoutPanel2.Controls.Add(this.ugvMMakersAsk);
            this.ugvBagLayoutPanel2.Controls.Add(this.ugvMMakersBid);
            this.ugvBagLayoutPanel2.Size = new System.Drawing.Size(327, 214);
            this.ugvBagLayoutPanel2.Controls.SetChildIndex(this.ugvMMakersBid, 0);
            this.ugvBagLayoutPanel2.Controls.SetChildIndex(this.ugvMMakersAsk, 0);
            this.ugvBagLayoutPanel2.Controls.SetChildIndex(this.ultraBidMakerChart, 0);
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(489, 398);
            // 
            // ugvMMakersBid
            // 
            appBidGrid.BackColor = System.Drawing.Color.Black;
            appBidGrid.FontData.BoldAsString = "False";
            this.ugvMMakersBid.DisplayLayout.Appearance = appBidGrid;
            this.ugvMMakersBid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvMMakersBid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance64.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance64.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance64.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance64.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.Appearance = appearance64;
            appearance65.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance65;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.Hidden = true;
            appearance66.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance66.BackColor2 = System.Drawing.SystemColors.Control;
            appearance66.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance66.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.PromptAppearance = appearance66;
            this.ugvMMakersBid.DisplayLayout.MaxBandDepth = 1;
            this.ugvMMakersBid.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvMMakersBid.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvMMakersBid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.ugvMMakersBid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance68.BackColor = System.Drawing.Color.Transparent;
            this.ugvMMakersBid.DisplayLayout.Override.CardAreaAppearance = appearance68;
            appearance69.BorderColor = System.Drawing.Color.Silver;
            appearance69.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugvMMakersBid.DisplayLayout.Override.CellAppearance = appearance69;
            this.ugvMMakersBid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugvMMakersBid.DisplayLayout.Override.CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.FullEditing;
            this.ugvMMakersBid.DisplayLayout.Override.CellPadding = 0;
            appearance70.BackColor = System.Drawing.SystemColors.Control;
            appearance70.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance70.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance70.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance70.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersBid.DisplayLayout.Override.GroupByRowAppearance = appearance70;
            appearance71.TextHAlignAsString = "Left";
            this.ugvMMakersBid.DisplayLayout.Override.HeaderAppearance = appearance71;
            this.ugvMMakersBid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            appearance72.BackColor = System.Drawing.Color.Black;
            appearance72.BorderColor = System.Drawing.Color.Silver;
            this.ugvMMakersBid.DisplayLayout.Override.RowAppearance = appearance72;
            this.ugvMMakersBid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersBid.DisplayLayout.Override.RowSizingAutoMaxLines = 0;
            appearance73.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugvMMakersBid.DisplayLayout.Override.TemplateAddRowAppearance = appearance73;
            this.ugvMMakersBid.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.None;
            this.ugvMMakersBid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugvMMakersBid.Font = new System.Drawing.Font("Tahoma", 8.25F);
            gridBagConstraint1.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint1.OriginX = 0;
            gridBagConstraint1.OriginY = 1;
            this.ugvBagLayoutPanel2.SetGridBagConstraint(this.ugvMMakersBid, gridBagConstraint1);
            this.ugvMMakersBid.Location = new System.Drawing.Point(0, 100);
            this.ugvMMakersBid.Name = "ugvMMakersBid";
            this.ugvBagLayoutPanel2.SetPreferredSize(this.ugvMMakersBid, new System.Drawing.Size(150, 150));
            this.ugvMMakersBid.Size = new System.Drawing.Size(163, 114);
            this.ugvMMakersBid.SyncWithCurrencyManager = false;
            this.ugvMMakersBid.TabIndex = 14;
            this.ugvMMakersBid.TabStop = false;
            this.ugvMMakersBid.Text = "ugv1";
            this.ugvMMakersBid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.ugvMMakersBid.UseAppStyling = false;
            this.ugvMMakersBid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersBid.Enter += new System.EventHandler(this.grid_Enter);
            this.ugvMMakersBid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Initialize_ugvMMakersBid_Appearance);
            this.ugvMMakersBid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersBid_MouseClick);
            this.ugvMMakersBid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersBid_MouseDown);
            // 
            // ugvMMakersAsk
            // 
            appAskGrid.BackColor = System.Drawing.Color.Black;
            appAskGrid.FontData.BoldAsString = "False";
            this.ugvMMakersAsk.DisplayLayout.Appearance = appAskGrid;
            appAskGridCellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            ultraGridBand2.Override.CellAppearance = appAskGridCellAppearance;
            this.ugvMMakersAsk.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.ugvMMakersAsk.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvMMakersAsk.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance76.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance76.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance76.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance76.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.Appearance = appearance76;
            appearance77.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.BandLabelAppearance = appearance77;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.Hidden = true;
            appearance78.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance78.BackColor2 = System.Drawing.SystemColors.Control;
            appearance78.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance78.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.PromptAppearance = appearance78;
            this.ugvMMakersAsk.DisplayLayout.MaxBandDepth = 1;
            this.ugvMMakersAsk.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvMMakersAsk.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvMMakersAsk.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.ugvMMakersAsk.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance79.BackColor = System.Drawing.Color.Transparent;
            this.ugvMMakersAsk.DisplayLayout.Override.CardAreaAppearance = appearance79;
            appearance80.BorderColor = System.Drawing.Color.Silver;
            appearance80.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugvMMakersAsk.DisplayLayout.Override.CellAppearance = appearance80;
            this.ugvMMakersAsk.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugvMMakersAsk.DisplayLayout.Override.CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.FullEditing;
            this.ugvMMakersAsk.DisplayLayout.Override.CellPadding = 0;
            appearance81.BackColor = System.Drawing.SystemColors.Control;
            appearance81.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance81.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance81.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance81.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersAsk.DisplayLayout.Override.GroupByRowAppearance = appearance81;
            appearance82.TextHAlignAsString = "Left";
            this.ugvMMakersAsk.DisplayLayout.Override.HeaderAppearance = appearance82;
            this.ugvMMakersAsk.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            appearance83.BackColor = System.Drawing.Color.Black;
            appearance83.BorderColor = System.Drawing.Color.Silver;
            this.ugvMMakersAsk.DisplayLayout.Override.RowAppearance = appearance83;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSizingAutoMaxLines = 0;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSpacingAfter = 0;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSpacingBefore = 0;
            appearance84.BackColor = System.Drawing.Color.Transparent;
            appearance84.BackColor2 = System.Drawing.Color.Transparent;
            this.ugvMMakersAsk.DisplayLayout.Override.SelectedRowAppearance = appearance84;
            appearance85.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugvMMakersAsk.DisplayLayout.Override.TemplateAddRowAppearance = appearance85;
            this.ugvMMakersAsk.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.None;
            this.ugvMMakersAsk.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugvMMakersAsk.Font = new System.Drawing.Font("Tahoma", 8.25F);
            gridBagConstraint2.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint2.OriginX = 1;
            gridBagConstraint2.OriginY = 1;
            this.ugvBagLayoutPanel2.SetGridBagConstraint(this.ugvMMakersAsk, gridBagConstraint2);
            this.ugvMMakersAsk.Location = new System.Drawing.Point(163, 100);
            this.ugvMMakersAsk.Name = "ugvMMakersAsk";
            this.ugvBagLayoutPanel2.SetPreferredSize(this.ugvMMakersAsk, new System.Drawing.Size(150, 150));
            this.ugvMMakersAsk.Size = new System.Drawing.Size(164, 114);
            this.ugvMMakersAsk.SyncWithCurrencyManager = false;
            this.ugvMMakersAsk.TabIndex = 15;
            this.ugvMMakersAsk.TabStop = false;
            this.ugvMMakersAsk.Text = "ugv2";
            this.ugvMMakersAsk.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.ugvMMakersAsk.UseAppStyling = false;
            this.ugvMMakersAsk.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersAsk.Enter += new System.EventHandler(this.grid_Enter);
            this.ugvMMakersAsk.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Initialize_ugvMMakersAsk_Appearance);
            this.ugvMMakersAsk.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersAsk_MouseClick);
            this.ugvMMakersAsk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersAsk_MouseDown);
            // 
            // LevelIIFormOld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(505, 438);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "LevelIIFormOld";
            this.Text = " Level II";
            this.WindowLocation = new System.Drawing.Point(15, 15);
            this.Load += new System.EventHandler(this.LevelIIForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ugvBagLayoutPanel2)).EndInit();
            this.ugvBagLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ucCommand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uldsMMakerChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraBidMakerChart)).EndInit();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersBid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersAsk)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid ugvMMakersBid;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugvMMakersAsk;

        #region Update Level II

        protected override void UpdateLevel2()
        {
            if (this.LastL2QuoteIndexProcessed < L2Data.LastInsertedDepth && GoForIt)
            {
                DateTime perfLogStart = DateTime.MinValue;
                string perfDescription = string.Empty;
                long pendingUpdates = L2Data.LastInsertedDepth - LastL2QuoteIndexProcessed;

                if (pendingUpdates > 50000)
                {
                    long oldLastL2QuoteIndexProcessed = LastL2QuoteIndexProcessed;
                    LastL2QuoteIndexProcessed = L2Data.LastInsertedDepth - 50000 - 1; // start processing from the end don't just update the list with pendingUpdates, it could be like 80K and each one takes a few milliseconds
                    pendingUpdates = L2Data.LastInsertedDepth - LastL2QuoteIndexProcessed;
                    Logging.Log("", "LevelIIFormOld.UpdateLevel2", "LastL2QuoteIndexProcessed: " + LastL2QuoteIndexProcessed + " Prev: " + oldLastL2QuoteIndexProcessed);
                }
                if (pendingUpdates > 10000)
                {
                    perfDescription = "Processing " + pendingUpdates + " PendingUpdates";
                    perfLogStart = RalvoLio.Logging.PerfLogHelper.PerfLogEntry("L2OldProcessing", perfDescription);
                }

                ugvMMakersBid.SuspendRowSynchronization();
                ugvMMakersAsk.SuspendRowSynchronization();
                try
                {
                    if (LastL2QuoteIndexProcessed == 0)
                    {
                        for (int j = 0; j < 10; j++)
                        {
                            this.uldsMMakerChart.Rows[0][j] = 0;
                        }

                        for (int i = 0; i < dtAsk.Rows.Count; i++)
                        {
                            this.dtAsk.Rows[i][Ask] = 0.0;
                            this.dtBid.Rows[i][Bid] = 0.0;
                        }
                    }

                    while (LastL2QuoteIndexProcessed < L2Data.LastInsertedDepth)
                    {
                        var d = L2Data.DepthByIndex(LastL2QuoteIndexProcessed);
                        if (d != null)
                        {
                            if (d.MMID == "LULD")
                            {
                                LimitUpLimitDown = d;
                            }
                            if (LimitUpLimitDownChanged && LimitUpLimitDown != null)
                            {
                                LimitUpLimitDownChanged = false;
                                UpdateMMakerAskSide(LimitUpLimitDown);
                                UpdateMMakerBidSide(LimitUpLimitDown);
                            }

                            UpdateMMakerAskSide(d);
                            UpdateMMakerBidSide(d);

                            if (d.Ask != 0.0)
                            {
                                MMakerAskModified = true;
                            }
                            if (d.Bid != 0.0)
                            {
                                MMakerBidModified = true;
                            }
                        }
                        LastL2QuoteIndexProcessed++;
                    }
                }
                finally
                {
                    ugvMMakersBid.ResumeRowSynchronization();
                    ugvMMakersAsk.ResumeRowSynchronization();
                }

                RefreshMMakerList();

                if (pendingUpdates > 10000)
                {
                    RalvoLio.Logging.PerfLogHelper.PerfLogExit("L2OldProcessing", perfLogStart, perfDescription);
                }
            }
        }

        private void UpdateMMakerAskSide(Level2QuoteData data)
        {
            if (data == null || (data.SourceFeed == SourceFeed.ISLD || data.SourceFeed == SourceFeed.ARCA) && data.Ask == 0)
            { return; }

            double minValue = -1.0;
            double maxValue = -1.0;
            var minIndex = -1;
            int indexEmptySlot = -1;
            this.updateMakerRow = false;
            for (int i = 0; i < dtAsk.Rows.Count; i++)
            {
                if (data.SourceFeed == SourceFeed.NASQ && ((Int64)dtAsk.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtAsk.Rows[i][0] == data.MMID) || (data.SourceFeed == SourceFeed.SMRT && ((Int64)dtAsk.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtAsk.Rows[i][0] == data.MMID) || ((data.SourceFeed == SourceFeed.ISLD && ((Int64)dtAsk.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtAsk.Rows[i][0] == data.MMID && ((double)dtAsk.Rows[i][1]) == data.Ask)) || (data.SourceFeed == SourceFeed.ARCA && ((Int64)dtAsk.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtAsk.Rows[i][0] == data.MMID && ((double)dtAsk.Rows[i][1]) == data.Ask)))))
                {
                    this.updateMakerRow = true;
                }

                if (Preferences.HideLULD && data.MMID == "LULD")
                {
                    continue;
                }

                if (this.updateMakerRow)
                {
                    // update maker
                    if (data.AskSize != 0)
                    {
                        this.dtAsk.Rows[i][1] = data.Ask;
                        if (!DisplayMMakerVolumeInBlocks)
                        {
                            this.dtAsk.Rows[i][2] = data.AskSize;
                        }
                        else if ((data.AskSize / 100) >= 1)
                        {
                            this.dtAsk.Rows[i][2] = data.AskSize / 100;
                        }
                        else
                        {
                            this.dtAsk.Rows[i][1] = 0.0;
                            this.dtAsk.Rows[i][2] = 0;
                            this.dtAsk.Rows[i][3] = 0;
                        }
                    }
                    else
                    {
                        this.dtAsk.Rows[i][1] = 0.0;
                        this.dtAsk.Rows[i][2] = 0;
                        this.dtAsk.Rows[i][3] = 0;
                    }
                    return;
                }
                else
                {
                    if (minValue == -1.0 || ((double)dtAsk.Rows[i][1]) < minValue)
                    {
                        minValue = (double)dtAsk.Rows[i][1];
                    }
                    if (maxValue == -1.0 || ((double)dtAsk.Rows[i][1]) > maxValue)
                    {
                        maxValue = (double)dtAsk.Rows[i][1];
                        minIndex = i;
                    }
                    if (indexEmptySlot == -1 && ((double)dtAsk.Rows[i][1]) == 0.0)
                    {
                        indexEmptySlot = i;
                    }
                }
            }

            if (indexEmptySlot != -1)
            {
                // need to inster a new marker in the list
                if (data.AskSize != 0)
                {
                    this.dtAsk.Rows[indexEmptySlot][3] = data.SourceFeed;
                    this.dtAsk.Rows[indexEmptySlot][0] = data.MMID;
                    this.dtAsk.Rows[indexEmptySlot][1] = data.Ask;
                    if (!DisplayMMakerVolumeInBlocks)
                    {
                        this.dtAsk.Rows[indexEmptySlot][2] = data.AskSize;
                    }
                    else if ((data.AskSize / 100) >= 1)
                    {
                        this.dtAsk.Rows[indexEmptySlot][2] = data.AskSize / 100;
                    }
                    else
                    {
                        this.dtAsk.Rows[indexEmptySlot][1] = 0.0;
                        this.dtAsk.Rows[indexEmptySlot][2] = 0;
                    }
                }
            }
            else if (minIndex != -1)
            {
                if (data.AskSize != 0 && (data.Ask < (double)dtAsk.Rows[minIndex][1]))
                {
                    // get rid of max maker and insert this one
                    this.dtAsk.Rows[minIndex][3] = data.SourceFeed;
                    this.dtAsk.Rows[minIndex][0] = data.MMID;
                    this.dtAsk.Rows[minIndex][1] = data.Ask;
                    if (!DisplayMMakerVolumeInBlocks)
                    {
                        this.dtAsk.Rows[minIndex][2] = data.AskSize;
                    }
                    else if ((data.AskSize / 100) >= 1)
                    {
                        this.dtAsk.Rows[minIndex][2] = data.AskSize / 100;
                    }
                    else
                    {
                        this.dtAsk.Rows[minIndex][1] = 0.0;
                        this.dtAsk.Rows[minIndex][2] = 0;
                    }
                }
            }
        }

        private void UpdateMMakerBidSide(Level2QuoteData data)
        {
            if (data == null || (data.SourceFeed == SourceFeed.ISLD || data.SourceFeed == SourceFeed.ARCA) && data.Bid == 0)
            { return; }

            double minValue = -1.0;
            double maxValue = -1.0;
            var maxIndex = -1;
            int indexEmptySlot = -1;
            this.updateMakerRow = false;
            this.secondRowUpdate = 0;
            for (int i = 0; i < dtBid.Rows.Count; i++)
            {
                if (data.SourceFeed == SourceFeed.NASQ && ((Int64)dtBid.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtBid.Rows[i][0] == data.MMID) || (data.SourceFeed == SourceFeed.SMRT && ((Int64)dtBid.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtBid.Rows[i][0] == data.MMID) || ((data.SourceFeed == SourceFeed.ISLD && ((Int64)dtBid.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtBid.Rows[i][0] == data.MMID && ((double)dtBid.Rows[i][1]) == data.Bid)) || (data.SourceFeed == SourceFeed.ARCA && ((Int64)dtBid.Rows[i][3]) == ((int)data.SourceFeed) && ((string)dtBid.Rows[i][0] == data.MMID && ((double)dtBid.Rows[i][1]) == data.Bid)))))
                {
                    this.updateMakerRow = true;
                }

                if (Preferences.HideLULD && data.MMID == "LULD")
                {
                    continue;
                }

                if (updateMakerRow)
                {
                    // update maker
                    if (data.BidSize != 0)
                    {
                        this.dtBid.Rows[i][1] = data.Bid;
                        if (!DisplayMMakerVolumeInBlocks)
                        {
                            this.dtBid.Rows[i][2] = data.BidSize;
                        }
                        else if ((data.BidSize / 100) >= 1)
                        {
                            this.dtBid.Rows[i][2] = data.BidSize / 100;
                        }
                        else
                        {
                            this.dtBid.Rows[i][1] = 0.0;
                            this.dtBid.Rows[i][2] = 0;
                            this.dtBid.Rows[i][3] = 0;
                        }
                    }
                    else
                    {
                        this.dtBid.Rows[i][1] = 0.0;
                        this.dtBid.Rows[i][2] = 0;
                        this.dtBid.Rows[i][3] = 0;
                    }
                    return;
                }
                else
                {
                    if (minValue == -1.0 || ((double)dtBid.Rows[i][1]) < minValue)
                    {
                        minValue = (double)dtBid.Rows[i][1];
                        maxIndex = i;
                    }
                    if (maxValue == -1.0 || ((double)dtBid.Rows[i][1]) > maxValue)
                    {
                        maxValue = (double)dtBid.Rows[i][1];
                    }
                    if (indexEmptySlot == -1 && ((double)dtBid.Rows[i][1]) == 0.0)
                    {
                        indexEmptySlot = i;
                    }
                }
            }

            if (indexEmptySlot != -1)
            {
                // need to inster a new marker in the list
                if (data.BidSize != 0)
                {
                    this.dtBid.Rows[indexEmptySlot][0] = data.MMID;
                    this.dtBid.Rows[indexEmptySlot][1] = data.Bid;
                    this.dtBid.Rows[indexEmptySlot][3] = data.SourceFeed;
                    if (!DisplayMMakerVolumeInBlocks)
                    {
                        this.dtBid.Rows[indexEmptySlot][2] = data.BidSize;
                    }
                    else if ((data.BidSize / 100) >= 1)
                    {
                        this.dtBid.Rows[indexEmptySlot][2] = data.BidSize / 100;
                    }
                    else
                    {
                        this.dtBid.Rows[indexEmptySlot][1] = 0.0;
                        this.dtBid.Rows[indexEmptySlot][2] = 0;
                    }
                }
            }
            else if (maxIndex != -1)
            {
                if (data.BidSize != 0 && (data.Bid > (double)dtBid.Rows[maxIndex][1]))
                {
                    // get rid of min maker and insert this one
                    this.dtBid.Rows[maxIndex][0] = data.MMID;
                    this.dtBid.Rows[maxIndex][1] = data.Bid;
                    this.dtBid.Rows[maxIndex][3] = data.SourceFeed;
                    if (!DisplayMMakerVolumeInBlocks)
                    {
                        this.dtBid.Rows[maxIndex][2] = data.BidSize;
                    }
                    else if ((data.BidSize / 100) >= 1)
                    {
                        this.dtBid.Rows[maxIndex][2] = data.BidSize / 100;
                    }
                    else
                    {
                        this.dtBid.Rows[maxIndex][1] = 0.0;
                        this.dtBid.Rows[maxIndex][2] = 0;
                    }
                }
            }
        }

        private void RefreshMMakerList()
        {
            if (MMakerAskModified)
            {
                RecolorMMMakers(ugvMMakersAsk, dtAsk.Rows.Count, false);
                MMakerAskModified = false;
            }
            if (MMakerBidModified)
            {
                RecolorMMMakers(ugvMMakersBid, dtBid.Rows.Count, true);
                MMakerBidModified = false;
            }
        }

        private void UpdateRow(UltraGridRow row, Appearance coloredAppearance, int colorIndex, bool isBid, ref Int64 volumeSummary)
        {
            volumeSummary += (Int64)row.Cells[2].Value;
            if (row.Appearance != coloredAppearance)
            {
                row.Appearance = coloredAppearance;
            }
        }

        private void RecolorMMMakers(Infragistics.Win.UltraWinGrid.UltraGrid sender, int countRows, bool isBid)
        {
            if (sender.Rows.Count > 0)
            {
                Int64 volumeSummary = 0;
                byte colorIndex = 0;

                var luldAppearance = sender.DisplayLayout.Appearances["LULD"];
                var prevRow = sender.Rows[0];
                var currentAppearance = sender.DisplayLayout.Appearances[colorIndex.ToString()];

                for (int i = 0; i < sender.Rows.Count; i++)
                {
                    var row = sender.Rows[i];
                    if ("LULD".Equals(row.Cells[0].Value))
                    {
                        row.Appearance = Preferences.HideLULD ? currentAppearance : luldAppearance;
                        continue;
                    }
                    if ((double)row.Cells[1].Value == (double)prevRow.Cells[1].Value)
                    {
                        UpdateRow(row, currentAppearance, colorIndex, isBid, ref volumeSummary);
                        prevRow = row;
                        continue;
                    }


                    if (colorIndex < 5)
                    {
                        if (this.Preferences.DisplayMMakerChart)
                        {
                            setChartValue(colorIndex, isBid, volumeSummary);
                        }
                        volumeSummary = 0;
                        colorIndex++;

                        currentAppearance = sender.DisplayLayout.Appearances[colorIndex.ToString()];

                        UpdateRow(row, currentAppearance, colorIndex, isBid, ref volumeSummary);
                        prevRow = row;
                    }
                    else
                    {
                        if (row.Appearance != currentAppearance)
                        {
                            row.Appearance = currentAppearance;
                        }
                    }
                }

                if (this.Preferences.DisplayMMakerChart)
                {
                    setChartValue(colorIndex, isBid, volumeSummary);
                }
            }
        }

        private void setChartValue(int colorIndex, bool bidside, Int64 volumeSummary)
        {
            // maximum 5 different colors are supported
            if (colorIndex < 5)
            {
                if (bidside)
                {
                    this.uldsMMakerChart.Rows[0][4 - colorIndex] = volumeSummary + 1;
                }
                else
                {
                    this.uldsMMakerChart.Rows[0][5 + colorIndex] = volumeSummary + 1;
                }
            }
        }

        #endregion

        private void grid_Enter(object sender, EventArgs e)
        {

        }

    }
}
