using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using Infragistics.Documents.Excel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;

using RalvoLio.DataClient;
using RalvoLio.Logging;
using RalvoLio.Models;

using BaseUtils;
using caltaVan.ControlsOverride;
using caltaVan.Forms;


namespace caltaVan.Portfolio
{
    public partial class PortfolioForm : PreCreatedLayoutForm
    {
        
        #region Designer generated code
        /// <summary>
        /// Builds the data source and grid band from the same ColumnKey constants; a column key
        /// renamed in one place but not the other stops that column binding to the grid.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Cancel = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Cancel);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Symbol = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Symbol);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Action = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Action);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Status = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Status);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Avg = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_AvgPrice);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Shares = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Shares);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Exec = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Executed);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Route = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Route);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_OrderNumber = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_OrderNo);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Type = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Type);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Padding = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Pending);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_LastTime = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_LastTime);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_User = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_User);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Account = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Account);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn col_RateLimit = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Rate/Limit");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn col_Mode = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Mode");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn col_ShortExempt = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Short Exempt");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_StartTime = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_StartTime);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn col_Details = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Details");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_AccountType = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_AcctType);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_StopPrice = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_StopPrice);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_SymCode = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_SymCode);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_PriceAverage = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_ApproxMKTPrice);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_LMTPrice = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_LMTPrice);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Expiration = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Expiration);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_ClOrdID = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_ClOrdId);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn col_Text = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Text");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_RootSymbol = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_RootSymbol);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_TradedSymbol = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_TradedSymbol);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_SecurityType = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_SecurityType);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_PutCall = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_PutCall);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_StrikePrice = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_StrikePrice);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_OptExpDate = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_OptExpDate);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_OrdPegDiff = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_OrdPegDiff);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_RangeOrder = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_RangeOrder);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_RangePairClOrdID = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_RangePairClOrdID);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_OpenClose = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_OpenClose);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_RootPrice = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_RootPrice);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_UseDisplayQty = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_UseDisplayQty);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_MaxDisplayQty = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_MaxDisplayQty);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_UserOrderID = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_UserOrderID);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Leg = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Leg);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Legs = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Legs);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_Strategy = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_Strategy);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_LegRefID = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_LegRefID);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_LegSecType = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_LegSecType);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_TmtOrderStratID = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DBOrderStratID");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_StrategyCode = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_StrategyCode);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn Col_ExecInst = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnKey_ExecInst);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Orders", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn CmbColumnDelete = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Cancel);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColSymbol = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Symbol);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColAction = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Action);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColStatus = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Status);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColAvgPrice = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_AvgPrice);
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColShares = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Shares);
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColExecuted = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Executed);
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColRoute = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Route);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColOrderNumber = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_OrderNo);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColType = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Type);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColPadding = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Pending);
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn Col_Time = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_LastTime);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColUser = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_User);
            Infragistics.Win.UltraWinGrid.UltraGridColumn Account = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Account);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colRateLimit = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Rate/Limit");
            Infragistics.Win.UltraWinGrid.UltraGridColumn colMode = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Mode");
            Infragistics.Win.UltraWinGrid.UltraGridColumn colshortExempt = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Short Exempt");
            Infragistics.Win.UltraWinGrid.UltraGridColumn colStartTime = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_StartTime);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colDetails = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Details");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ColAccountType = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_AcctType);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colStopPrice = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_StopPrice);
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn colSymCode = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_SymCode);
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn colMktAverage = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_ApproxMKTPrice);
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn colLMTPrice = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_LMTPrice);
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn colExpiration = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Expiration);
            Infragistics.Win.UltraWinGrid.UltraGridColumn Col_ClOrdId = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_ClOrdId);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colText = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Text");
            Infragistics.Win.UltraWinGrid.UltraGridColumn colRootSymbol = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_RootSymbol);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colTradedSymbol = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_TradedSymbol);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colSecurityType = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_SecurityType);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colPutCall = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_PutCall);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colStrikePrice = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_StrikePrice);
            Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn colOptExpDate = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_OptExpDate);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colOrdPegDiff = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_OrdPegDiff);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colRangeOrder = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_RangeOrder);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colRangePairClOrdID = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_RangePairClOrdID);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colOpenClose = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_OpenClose);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colRootPrice = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_RootPrice);
            Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn colUseDisplayQty = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_UseDisplayQty);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colMaxDisplayQty = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_MaxDisplayQty);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colUserOrderID = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_UserOrderID);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colLeg = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Leg);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colLegs = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Legs);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colStrategy = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_Strategy);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colLegRefID = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_LegRefID);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colLegSecType = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_LegSecType);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colTmtOrderStratID = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DBOrderStratID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn colStrategyCode = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_StrategyCode);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colExecInst = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnKey_ExecInst);
            Infragistics.Win.UltraWinGrid.RowLayout RowLayout_Orders = new Infragistics.Win.UltraWinGrid.RowLayout("h");
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo1 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Cancel, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo2 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Symbol, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo3 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Action, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo4 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Status, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo5 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_AvgPrice, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo6 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Shares, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo7 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Executed, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo8 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Route, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo9 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_OrderNo, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo10 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Type, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo11 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Pending, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo12 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_LastTime, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo13 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_User, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo14 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Account, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo15 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Rate/Limit", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo16 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Mode", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo17 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Short Exempt", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo18 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_StartTime, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo19 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Details", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo20 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_AcctType, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo21 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_StopPrice, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo22 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_SymCode, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo23 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_ApproxMKTPrice, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo24 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_LMTPrice, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo25 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Expiration, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo26 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_ClOrdId, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo27 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "Text", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo28 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_RootSymbol, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo29 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_TradedSymbol, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo30 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_SecurityType, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo31 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_PutCall, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo32 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_StrikePrice, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo33 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_OptExpDate, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo34 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_OrdPegDiff, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo35 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_RangeOrder, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo36 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_RangePairClOrdID, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo37 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_OpenClose, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo38 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_RootPrice, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo39 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_UseDisplayQty, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo40 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_MaxDisplayQty, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo41 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_UserOrderID, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo42 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Leg, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo43 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Legs, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo44 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_Strategy, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo45 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_LegRefID, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo46 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_LegSecType, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo47 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, "DBOrderStratID", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo48 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_StrategyCode, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo49 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo(Infragistics.Win.UltraWinGrid.RowLayoutColumnInfoContext.Column, ColumnKey_ExecInst, -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.openPositionsUserControl = new caltaVan.Portfolio.OpenPositionUserControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.closedPositionsUserControl = new caltaVan.Portfolio.ClosedPositionsUserControl();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tradeAggregatorUserControl = new caltaVan.Portfolio.TradeAggregatorUserControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ordersHistoryUserControl = new OrdersHistoryUserControl();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblAcctAvailableCash = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctAvailableCash = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctUsedLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctUsedLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctStatus = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctStatus = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctExposure = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctExposure = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctSODEquity = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTradedShares = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctEquityAcct = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctSODEquity = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctBuyingPower = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctSharesTraded = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctCurrentEquity = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctBuyingPower = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTotalRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTotalUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctTotalRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctTotalUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.cmsOpenOrders = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.printTableContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToFIleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideOrdersPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideTabsPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.udsOpenOrders = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelTop = new Infragistics.Win.Misc.UltraPanel();
            this.panelEquityRatio = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.panelEquity = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopEquity = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleEquity = new Infragistics.Win.Misc.UltraLabel();
            this.panelSharesTraded = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopTradedShares = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleTradedShares = new Infragistics.Win.Misc.UltraLabel();
            this.panelDayTotal = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.panelDayRealized = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.panelDayUnrealized = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.panelAccounts = new Infragistics.Win.Misc.UltraPanel();
            this.ucAccounts = new caltaVan.ControlsOverride.RalvoLioUltraComboEditor();
            this.splContainerGrids = new System.Windows.Forms.SplitContainer();
            this.ugvOpenOrders = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ugpdPortofolio = new Infragistics.Win.UltraWinGrid.UltraGridPrintDocument(this.components);
            this.ugeePortofolio = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStripPortfolio = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.hideOrdersPanelToolStripMenuItemP = new System.Windows.Forms.ToolStripMenuItem();
            this.hideTabsPanelToolStripMenuItemP = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.cmsOpenOrders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udsOpenOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelTop.ClientArea.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelEquityRatio.ClientArea.SuspendLayout();
            this.panelEquityRatio.SuspendLayout();
            this.panelEquity.ClientArea.SuspendLayout();
            this.panelEquity.SuspendLayout();
            this.panelSharesTraded.ClientArea.SuspendLayout();
            this.panelSharesTraded.SuspendLayout();
            this.panelDayTotal.ClientArea.SuspendLayout();
            this.panelDayTotal.SuspendLayout();
            this.panelDayRealized.ClientArea.SuspendLayout();
            this.panelDayRealized.SuspendLayout();
            this.panelDayUnrealized.ClientArea.SuspendLayout();
            this.panelDayUnrealized.SuspendLayout();
            this.panelAccounts.ClientArea.SuspendLayout();
            this.panelAccounts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splContainerGrids)).BeginInit();
            this.splContainerGrids.Panel1.SuspendLayout();
            this.splContainerGrids.Panel2.SuspendLayout();
            this.splContainerGrids.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvOpenOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.contextMenuStripPortfolio.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel
            // 
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.Location = new System.Drawing.Point(11, 82);
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(8, 10, 8, 10);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(1476, 658);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.openPositionsUserControl);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 2);
            this.ultraTabPageControl1.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(1472, 353);
            this.ultraTabPageControl1.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // openPositionsUserControl
            // 
            this.openPositionsUserControl.CurrentControl = null;
            this.openPositionsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.openPositionsUserControl.Location = new System.Drawing.Point(0, 0);
            this.openPositionsUserControl.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.openPositionsUserControl.Name = "openPositionsUserControl";
            this.openPositionsUserControl.Size = new System.Drawing.Size(1472, 353);
            this.openPositionsUserControl.TabIndex = 0;
            this.openPositionsUserControl.Click += new System.EventHandler(this.BringToFront_Click);
            this.openPositionsUserControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.openPositionsUserControl_MouseClick);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.closedPositionsUserControl);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(1472, 353);
            this.ultraTabPageControl2.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // closedPositionsUserControl
            // 
            this.closedPositionsUserControl.CurrentControl = null;
            this.closedPositionsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.closedPositionsUserControl.Location = new System.Drawing.Point(0, 0);
            this.closedPositionsUserControl.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.closedPositionsUserControl.Name = "closedPositionsUserControl";
            this.closedPositionsUserControl.Size = new System.Drawing.Size(1472, 353);
            this.closedPositionsUserControl.TabIndex = 0;
            this.closedPositionsUserControl.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.tradeAggregatorUserControl);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(1472, 353);
            this.ultraTabPageControl4.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // tradeAggregatorUserControl
            // 
            this.tradeAggregatorUserControl.CurrentControl = null;
            this.tradeAggregatorUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tradeAggregatorUserControl.Location = new System.Drawing.Point(0, 0);
            this.tradeAggregatorUserControl.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.tradeAggregatorUserControl.Name = "tradeAggregatorUserControl";
            this.tradeAggregatorUserControl.Size = new System.Drawing.Size(1472, 353);
            this.tradeAggregatorUserControl.TabIndex = 0;
            this.tradeAggregatorUserControl.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.ordersHistoryUserControl);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(1472, 353);
            this.ultraTabPageControl3.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ordersHistoryUserControl
            // 
            this.ordersHistoryUserControl.CurrentControl = null;
            this.ordersHistoryUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ordersHistoryUserControl.Location = new System.Drawing.Point(0, 0);
            this.ordersHistoryUserControl.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.ordersHistoryUserControl.Name = "ordersHistoryUserControl";
            this.ordersHistoryUserControl.Size = new System.Drawing.Size(1472, 353);
            this.ordersHistoryUserControl.TabIndex = 0;
            this.ordersHistoryUserControl.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.ultraGroupBox1);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(1472, 353);
            this.ultraTabPageControl5.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.lblAcctAvailableCash);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctAvailableCash);
            this.ultraGroupBox1.Controls.Add(this.lblAcctUsedLeverage);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctUsedLeverage);
            this.ultraGroupBox1.Controls.Add(this.lblAcctLeverage);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctLeverage);
            this.ultraGroupBox1.Controls.Add(this.lblAcctStatus);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctStatus);
            this.ultraGroupBox1.Controls.Add(this.lblAcctExposure);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctExposure);
            this.ultraGroupBox1.Controls.Add(this.lblAcctSODEquity);
            this.ultraGroupBox1.Controls.Add(this.lblAcctTradedShares);
            this.ultraGroupBox1.Controls.Add(this.lblAcctEquityRatio);
            this.ultraGroupBox1.Controls.Add(this.lblAcctEquityAcct);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctSODEquity);
            this.ultraGroupBox1.Controls.Add(this.lblAcctBuyingPower);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctSharesTraded);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctEquityRatio);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctCurrentEquity);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctBuyingPower);
            this.ultraGroupBox1.Controls.Add(this.lblAcctTotal);
            this.ultraGroupBox1.Controls.Add(this.lblAcctTotalRealized);
            this.ultraGroupBox1.Controls.Add(this.lblAcctTotalUnrealized);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctTotal);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctTotalRealized);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctTotalUnrealized);
            this.ultraGroupBox1.Controls.Add(this.lblAcctDayTotal);
            this.ultraGroupBox1.Controls.Add(this.lblAcctDayRealized);
            this.ultraGroupBox1.Controls.Add(this.lblAcctDayUnrealized);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctDayTotal);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctDayRealized);
            this.ultraGroupBox1.Controls.Add(this.lblTitleAcctDayUnrealized);
            this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ultraGroupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(1472, 353);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Account Details";
            this.ultraGroupBox1.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // lblAcctAvailableCash
            // 
            this.lblAcctAvailableCash.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctAvailableCash.Location = new System.Drawing.Point(733, 114);
            this.lblAcctAvailableCash.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctAvailableCash.Name = "lblAcctAvailableCash";
            this.lblAcctAvailableCash.Size = new System.Drawing.Size(120, 22);
            this.lblAcctAvailableCash.TabIndex = 95;
            this.lblAcctAvailableCash.Text = "0";
            this.lblAcctAvailableCash.UseAppStyling = false;
            this.lblAcctAvailableCash.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctAvailableCash
            // 
            this.lblTitleAcctAvailableCash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctAvailableCash.Location = new System.Drawing.Point(733, 92);
            this.lblTitleAcctAvailableCash.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctAvailableCash.Name = "lblTitleAcctAvailableCash";
            this.lblTitleAcctAvailableCash.Size = new System.Drawing.Size(156, 22);
            this.lblTitleAcctAvailableCash.TabIndex = 94;
            this.lblTitleAcctAvailableCash.Text = "Available Cash";
            // 
            // lblAcctUsedLeverage
            // 
            appearance27.FontData.BoldAsString = "True";
            this.lblAcctUsedLeverage.Appearance = appearance27;
            this.lblAcctUsedLeverage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctUsedLeverage.Location = new System.Drawing.Point(567, 162);
            this.lblAcctUsedLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctUsedLeverage.Name = "lblAcctUsedLeverage";
            this.lblAcctUsedLeverage.Size = new System.Drawing.Size(93, 22);
            this.lblAcctUsedLeverage.TabIndex = 93;
            this.lblAcctUsedLeverage.Text = "0";
            this.lblAcctUsedLeverage.UseAppStyling = false;
            this.lblAcctUsedLeverage.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctUsedLeverage
            // 
            this.lblTitleAcctUsedLeverage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctUsedLeverage.Location = new System.Drawing.Point(567, 142);
            this.lblTitleAcctUsedLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctUsedLeverage.Name = "lblTitleAcctUsedLeverage";
            this.lblTitleAcctUsedLeverage.Size = new System.Drawing.Size(133, 22);
            this.lblTitleAcctUsedLeverage.TabIndex = 92;
            this.lblTitleAcctUsedLeverage.Text = "Used Leverage";
            // 
            // lblAcctLeverage
            // 
            appearance38.FontData.BoldAsString = "True";
            this.lblAcctLeverage.Appearance = appearance38;
            this.lblAcctLeverage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctLeverage.Location = new System.Drawing.Point(567, 114);
            this.lblAcctLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctLeverage.Name = "lblAcctLeverage";
            this.lblAcctLeverage.Size = new System.Drawing.Size(93, 22);
            this.lblAcctLeverage.TabIndex = 91;
            this.lblAcctLeverage.Text = "0";
            this.lblAcctLeverage.UseAppStyling = false;
            this.lblAcctLeverage.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctLeverage
            // 
            this.lblTitleAcctLeverage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctLeverage.Location = new System.Drawing.Point(567, 92);
            this.lblTitleAcctLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctLeverage.Name = "lblTitleAcctLeverage";
            this.lblTitleAcctLeverage.Size = new System.Drawing.Size(133, 22);
            this.lblTitleAcctLeverage.TabIndex = 90;
            this.lblTitleAcctLeverage.Text = "Allowed Leverage";
            // 
            // lblAcctStatus
            // 
            appearance39.FontData.BoldAsString = "True";
            this.lblAcctStatus.Appearance = appearance39;
            this.lblAcctStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctStatus.Location = new System.Drawing.Point(733, 52);
            this.lblAcctStatus.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctStatus.Name = "lblAcctStatus";
            this.lblAcctStatus.Size = new System.Drawing.Size(333, 22);
            this.lblAcctStatus.TabIndex = 89;
            this.lblAcctStatus.Text = "0";
            this.lblAcctStatus.UseAppStyling = false;
            this.lblAcctStatus.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAcctStatus.Visible = false;
            // 
            // lblTitleAcctStatus
            // 
            this.lblTitleAcctStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctStatus.Location = new System.Drawing.Point(733, 30);
            this.lblTitleAcctStatus.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctStatus.Name = "lblTitleAcctStatus";
            this.lblTitleAcctStatus.Size = new System.Drawing.Size(147, 22);
            this.lblTitleAcctStatus.TabIndex = 88;
            this.lblTitleAcctStatus.Text = ColumnKey_Status;
            this.lblTitleAcctStatus.Visible = false;
            // 
            // lblAcctExposure
            // 
            appearance40.FontData.BoldAsString = "True";
            this.lblAcctExposure.Appearance = appearance40;
            this.lblAcctExposure.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctExposure.Location = new System.Drawing.Point(567, 52);
            this.lblAcctExposure.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctExposure.Name = "lblAcctExposure";
            this.lblAcctExposure.Size = new System.Drawing.Size(147, 22);
            this.lblAcctExposure.TabIndex = 87;
            this.lblAcctExposure.Text = "0";
            this.lblAcctExposure.UseAppStyling = false;
            this.lblAcctExposure.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctExposure
            // 
            this.lblTitleAcctExposure.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctExposure.Location = new System.Drawing.Point(567, 30);
            this.lblTitleAcctExposure.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctExposure.Name = "lblTitleAcctExposure";
            this.lblTitleAcctExposure.Size = new System.Drawing.Size(147, 22);
            this.lblTitleAcctExposure.TabIndex = 86;
            this.lblTitleAcctExposure.Text = "Total Exposure";
            // 
            // lblAcctSODEquity
            // 
            appearance41.FontData.BoldAsString = "True";
            this.lblAcctSODEquity.Appearance = appearance41;
            this.lblAcctSODEquity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctSODEquity.Location = new System.Drawing.Point(434, 52);
            this.lblAcctSODEquity.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctSODEquity.Name = "lblAcctSODEquity";
            this.lblAcctSODEquity.Size = new System.Drawing.Size(114, 22);
            this.lblAcctSODEquity.TabIndex = 81;
            this.lblAcctSODEquity.Text = "0";
            this.lblAcctSODEquity.UseAppStyling = false;
            this.lblAcctSODEquity.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctTradedShares
            // 
            appearance42.FontData.BoldAsString = "True";
            this.lblAcctTradedShares.Appearance = appearance42;
            this.lblAcctTradedShares.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTradedShares.Location = new System.Drawing.Point(286, 52);
            this.lblAcctTradedShares.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTradedShares.Name = "lblAcctTradedShares";
            this.lblAcctTradedShares.Size = new System.Drawing.Size(126, 22);
            this.lblAcctTradedShares.TabIndex = 82;
            this.lblAcctTradedShares.Text = "0";
            this.lblAcctTradedShares.UseAppStyling = false;
            this.lblAcctTradedShares.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctEquityRatio
            // 
            appearance43.FontData.BoldAsString = "True";
            this.lblAcctEquityRatio.Appearance = appearance43;
            this.lblAcctEquityRatio.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctEquityRatio.Location = new System.Drawing.Point(434, 114);
            this.lblAcctEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctEquityRatio.Name = "lblAcctEquityRatio";
            this.lblAcctEquityRatio.Size = new System.Drawing.Size(93, 22);
            this.lblAcctEquityRatio.TabIndex = 83;
            this.lblAcctEquityRatio.Text = "0";
            this.lblAcctEquityRatio.UseAppStyling = false;
            this.lblAcctEquityRatio.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctEquityAcct
            // 
            appearance44.FontData.BoldAsString = "True";
            this.lblAcctEquityAcct.Appearance = appearance44;
            this.lblAcctEquityAcct.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctEquityAcct.Location = new System.Drawing.Point(153, 52);
            this.lblAcctEquityAcct.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctEquityAcct.Name = "lblAcctEquityAcct";
            this.lblAcctEquityAcct.Size = new System.Drawing.Size(114, 22);
            this.lblAcctEquityAcct.TabIndex = 84;
            this.lblAcctEquityAcct.Text = "0";
            this.lblAcctEquityAcct.UseAppStyling = false;
            this.lblAcctEquityAcct.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctSODEquity
            // 
            this.lblTitleAcctSODEquity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctSODEquity.Location = new System.Drawing.Point(434, 30);
            this.lblTitleAcctSODEquity.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctSODEquity.Name = "lblTitleAcctSODEquity";
            this.lblTitleAcctSODEquity.Size = new System.Drawing.Size(114, 22);
            this.lblTitleAcctSODEquity.TabIndex = 76;
            this.lblTitleAcctSODEquity.Text = "SOD Equity";
            // 
            // lblAcctBuyingPower
            // 
            this.lblAcctBuyingPower.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctBuyingPower.Location = new System.Drawing.Point(20, 52);
            this.lblAcctBuyingPower.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctBuyingPower.Name = "lblAcctBuyingPower";
            this.lblAcctBuyingPower.Size = new System.Drawing.Size(120, 22);
            this.lblAcctBuyingPower.TabIndex = 85;
            this.lblAcctBuyingPower.Text = "0";
            this.lblAcctBuyingPower.UseAppStyling = false;
            this.lblAcctBuyingPower.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctSharesTraded
            // 
            this.lblTitleAcctSharesTraded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctSharesTraded.Location = new System.Drawing.Point(286, 30);
            this.lblTitleAcctSharesTraded.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctSharesTraded.Name = "lblTitleAcctSharesTraded";
            this.lblTitleAcctSharesTraded.Size = new System.Drawing.Size(114, 22);
            this.lblTitleAcctSharesTraded.TabIndex = 77;
            this.lblTitleAcctSharesTraded.Text = "Shrs Traded";
            // 
            // lblTitleAcctEquityRatio
            // 
            this.lblTitleAcctEquityRatio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctEquityRatio.Location = new System.Drawing.Point(434, 92);
            this.lblTitleAcctEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctEquityRatio.Name = "lblTitleAcctEquityRatio";
            this.lblTitleAcctEquityRatio.Size = new System.Drawing.Size(93, 22);
            this.lblTitleAcctEquityRatio.TabIndex = 78;
            this.lblTitleAcctEquityRatio.Text = "Equity Ratio";
            // 
            // lblTitleAcctCurrentEquity
            // 
            this.lblTitleAcctCurrentEquity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctCurrentEquity.Location = new System.Drawing.Point(153, 30);
            this.lblTitleAcctCurrentEquity.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctCurrentEquity.Name = "lblTitleAcctCurrentEquity";
            this.lblTitleAcctCurrentEquity.Size = new System.Drawing.Size(107, 22);
            this.lblTitleAcctCurrentEquity.TabIndex = 79;
            this.lblTitleAcctCurrentEquity.Text = "Equity";
            // 
            // lblTitleAcctBuyingPower
            // 
            this.lblTitleAcctBuyingPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctBuyingPower.Location = new System.Drawing.Point(20, 30);
            this.lblTitleAcctBuyingPower.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctBuyingPower.Name = "lblTitleAcctBuyingPower";
            this.lblTitleAcctBuyingPower.Size = new System.Drawing.Size(120, 22);
            this.lblTitleAcctBuyingPower.TabIndex = 80;
            this.lblTitleAcctBuyingPower.Text = "Buying Power";
            // 
            // lblAcctTotal
            // 
            appearance45.FontData.BoldAsString = "True";
            this.lblAcctTotal.Appearance = appearance45;
            this.lblAcctTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTotal.Location = new System.Drawing.Point(286, 162);
            this.lblAcctTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTotal.Name = "lblAcctTotal";
            this.lblAcctTotal.Size = new System.Drawing.Size(114, 22);
            this.lblAcctTotal.TabIndex = 73;
            this.lblAcctTotal.Text = "0";
            this.lblAcctTotal.UseAppStyling = false;
            this.lblAcctTotal.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAcctTotal.Visible = false;
            // 
            // lblAcctTotalRealized
            // 
            appearance46.FontData.BoldAsString = "True";
            this.lblAcctTotalRealized.Appearance = appearance46;
            this.lblAcctTotalRealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTotalRealized.Location = new System.Drawing.Point(153, 162);
            this.lblAcctTotalRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTotalRealized.Name = "lblAcctTotalRealized";
            this.lblAcctTotalRealized.Size = new System.Drawing.Size(114, 22);
            this.lblAcctTotalRealized.TabIndex = 74;
            this.lblAcctTotalRealized.Text = "0";
            this.lblAcctTotalRealized.UseAppStyling = false;
            this.lblAcctTotalRealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAcctTotalRealized.Visible = false;
            // 
            // lblAcctTotalUnrealized
            // 
            this.lblAcctTotalUnrealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTotalUnrealized.Location = new System.Drawing.Point(20, 162);
            this.lblAcctTotalUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTotalUnrealized.Name = "lblAcctTotalUnrealized";
            this.lblAcctTotalUnrealized.Size = new System.Drawing.Size(114, 22);
            this.lblAcctTotalUnrealized.TabIndex = 75;
            this.lblAcctTotalUnrealized.Text = "0";
            this.lblAcctTotalUnrealized.UseAppStyling = false;
            this.lblAcctTotalUnrealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAcctTotalUnrealized.Visible = false;
            // 
            // lblTitleAcctTotal
            // 
            this.lblTitleAcctTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctTotal.Location = new System.Drawing.Point(286, 142);
            this.lblTitleAcctTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctTotal.Name = "lblTitleAcctTotal";
            this.lblTitleAcctTotal.Size = new System.Drawing.Size(114, 22);
            this.lblTitleAcctTotal.TabIndex = 68;
            this.lblTitleAcctTotal.Text = "Total";
            this.lblTitleAcctTotal.Visible = false;
            // 
            // lblTitleAcctTotalRealized
            // 
            this.lblTitleAcctTotalRealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctTotalRealized.Location = new System.Drawing.Point(153, 142);
            this.lblTitleAcctTotalRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctTotalRealized.Name = "lblTitleAcctTotalRealized";
            this.lblTitleAcctTotalRealized.Size = new System.Drawing.Size(107, 22);
            this.lblTitleAcctTotalRealized.TabIndex = 69;
            this.lblTitleAcctTotalRealized.Text = "Total Realized";
            this.lblTitleAcctTotalRealized.Visible = false;
            // 
            // lblTitleAcctTotalUnrealized
            // 
            this.lblTitleAcctTotalUnrealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctTotalUnrealized.Location = new System.Drawing.Point(20, 142);
            this.lblTitleAcctTotalUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctTotalUnrealized.Name = "lblTitleAcctTotalUnrealized";
            this.lblTitleAcctTotalUnrealized.Size = new System.Drawing.Size(123, 22);
            this.lblTitleAcctTotalUnrealized.TabIndex = 70;
            this.lblTitleAcctTotalUnrealized.Text = "Total Unrealized";
            this.lblTitleAcctTotalUnrealized.Visible = false;
            // 
            // lblAcctDayTotal
            // 
            appearance47.FontData.BoldAsString = "True";
            this.lblAcctDayTotal.Appearance = appearance47;
            this.lblAcctDayTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctDayTotal.Location = new System.Drawing.Point(286, 114);
            this.lblAcctDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctDayTotal.Name = "lblAcctDayTotal";
            this.lblAcctDayTotal.Size = new System.Drawing.Size(114, 22);
            this.lblAcctDayTotal.TabIndex = 63;
            this.lblAcctDayTotal.Text = "0";
            this.lblAcctDayTotal.UseAppStyling = false;
            this.lblAcctDayTotal.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctDayRealized
            // 
            appearance37.FontData.BoldAsString = "True";
            this.lblAcctDayRealized.Appearance = appearance37;
            this.lblAcctDayRealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctDayRealized.Location = new System.Drawing.Point(153, 114);
            this.lblAcctDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctDayRealized.Name = "lblAcctDayRealized";
            this.lblAcctDayRealized.Size = new System.Drawing.Size(114, 22);
            this.lblAcctDayRealized.TabIndex = 64;
            this.lblAcctDayRealized.Text = "0";
            this.lblAcctDayRealized.UseAppStyling = false;
            this.lblAcctDayRealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctDayUnrealized
            // 
            this.lblAcctDayUnrealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctDayUnrealized.Location = new System.Drawing.Point(20, 114);
            this.lblAcctDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctDayUnrealized.Name = "lblAcctDayUnrealized";
            this.lblAcctDayUnrealized.Size = new System.Drawing.Size(114, 22);
            this.lblAcctDayUnrealized.TabIndex = 65;
            this.lblAcctDayUnrealized.Text = "0";
            this.lblAcctDayUnrealized.UseAppStyling = false;
            this.lblAcctDayUnrealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctDayTotal
            // 
            this.lblTitleAcctDayTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctDayTotal.Location = new System.Drawing.Point(286, 92);
            this.lblTitleAcctDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctDayTotal.Name = "lblTitleAcctDayTotal";
            this.lblTitleAcctDayTotal.Size = new System.Drawing.Size(114, 22);
            this.lblTitleAcctDayTotal.TabIndex = 58;
            this.lblTitleAcctDayTotal.Text = "Day Total";
            // 
            // lblTitleAcctDayRealized
            // 
            this.lblTitleAcctDayRealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctDayRealized.Location = new System.Drawing.Point(153, 92);
            this.lblTitleAcctDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctDayRealized.Name = "lblTitleAcctDayRealized";
            this.lblTitleAcctDayRealized.Size = new System.Drawing.Size(107, 22);
            this.lblTitleAcctDayRealized.TabIndex = 59;
            this.lblTitleAcctDayRealized.Text = "Day Realized";
            // 
            // lblTitleAcctDayUnrealized
            // 
            this.lblTitleAcctDayUnrealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctDayUnrealized.Location = new System.Drawing.Point(20, 92);
            this.lblTitleAcctDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctDayUnrealized.Name = "lblTitleAcctDayUnrealized";
            this.lblTitleAcctDayUnrealized.Size = new System.Drawing.Size(120, 22);
            this.lblTitleAcctDayUnrealized.TabIndex = 60;
            this.lblTitleAcctDayUnrealized.Text = "Day Unrealized";
            // 
            // cmsOpenOrders
            // 
            this.cmsOpenOrders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator12,
            this.printTableContentsToolStripMenuItem,
            this.exportToFIleToolStripMenuItem,
            this.toolStripSeparator2,
            this.toolStripMenuItem1,
            this.preferencesToolStripMenuItem,
            this.hideOrdersPanelToolStripMenuItem,
            this.hideTabsPanelToolStripMenuItem});
            this.cmsOpenOrders.Name = "cmsUpperOrder";
            this.cmsOpenOrders.Size = new System.Drawing.Size(234, 208);
            this.cmsOpenOrders.Opening += new System.ComponentModel.CancelEventHandler(this.cmsPortofolio_Opening);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(230, 6);
            this.toolStripSeparator12.Visible = false;
            // 
            // printTableContentsToolStripMenuItem
            // 
            this.printTableContentsToolStripMenuItem.Name = "printTableContentsToolStripMenuItem";
            this.printTableContentsToolStripMenuItem.Size = new System.Drawing.Size(233, 32);
            this.printTableContentsToolStripMenuItem.Text = "Print Table Content";
            this.printTableContentsToolStripMenuItem.Click += new System.EventHandler(this.printTableContentsToolStripMenuItem_Click);
            // 
            // exportToFIleToolStripMenuItem
            // 
            this.exportToFIleToolStripMenuItem.Name = "exportToFIleToolStripMenuItem";
            this.exportToFIleToolStripMenuItem.Size = new System.Drawing.Size(233, 32);
            this.exportToFIleToolStripMenuItem.Text = "Export to File";
            this.exportToFIleToolStripMenuItem.Click += new System.EventHandler(this.exportToFIleToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(230, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(233, 32);
            this.toolStripMenuItem1.Text = "Colors and Fonts";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.colorsToolStripMenuItem_Click);
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(233, 32);
            this.preferencesToolStripMenuItem.Text = "Preferences";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            // 
            // hideOrdersPanelToolStripMenuItem
            // 
            this.hideOrdersPanelToolStripMenuItem.Name = "hideOrdersPanelToolStripMenuItem";
            this.hideOrdersPanelToolStripMenuItem.Size = new System.Drawing.Size(233, 32);
            this.hideOrdersPanelToolStripMenuItem.Text = "Hide Orders Panel";
            this.hideOrdersPanelToolStripMenuItem.Click += new System.EventHandler(this.hideOrdersPanelToolStripMenuItem_Click);
            // 
            // hideTabsPanelToolStripMenuItem
            // 
            this.hideTabsPanelToolStripMenuItem.Name = "hideTabsPanelToolStripMenuItem";
            this.hideTabsPanelToolStripMenuItem.Size = new System.Drawing.Size(233, 32);
            this.hideTabsPanelToolStripMenuItem.Text = "Hide Tabs Panel";
            this.hideTabsPanelToolStripMenuItem.Click += new System.EventHandler(this.hideTabsPanelToolStripMenuItem_Click);
            // 
            // udsOpenOrders
            // 
            this.udsOpenOrders.Band.Columns.AddRange(new object[] {
            Col_Cancel,
            Col_Symbol,
            Col_Action,
            Col_Status,
            Col_Avg,
            Col_Shares,
            Col_Exec,
            Col_Route,
            Col_OrderNumber,
            Col_Type,
            Col_Padding,
            Col_LastTime,
            Col_User,
            Col_Account,
            col_RateLimit,
            col_Mode,
            col_ShortExempt,
            Col_StartTime,
            col_Details,
            Col_AccountType,
            Col_StopPrice,
            Col_SymCode,
            Col_PriceAverage,
            Col_LMTPrice,
            Col_Expiration,
            Col_ClOrdID,
            col_Text,
            Col_RootSymbol,
            Col_TradedSymbol,
            Col_SecurityType,
            Col_PutCall,
            Col_StrikePrice,
            Col_OptExpDate,
            Col_OrdPegDiff,
            Col_RangeOrder,
            Col_RangePairClOrdID,
            Col_OpenClose,
            Col_RootPrice,
            Col_UseDisplayQty,
            Col_MaxDisplayQty,
            Col_UserOrderID,
            Col_Leg,
            Col_Legs,
            Col_Strategy,
            Col_LegRefID,
            Col_LegSecType,
            Col_TmtOrderStratID,
            Col_StrategyCode,
            Col_ExecInst});
            this.udsOpenOrders.Band.Key = "Orders";
            Col_StartTime.DataType = typeof(System.DateTime);
            Col_LastTime.DataType = typeof(System.DateTime);
            Col_StopPrice.DataType = typeof(double);
            Col_SymCode.DataType = typeof(int);
            Col_PriceAverage.DataType = typeof(double);
            Col_LMTPrice.DataType = typeof(double);
            Col_StrikePrice.DataType = typeof(double);
            Col_OptExpDate.DataType = typeof(System.DateTime);
            Col_OrdPegDiff.DataType = typeof(double);
            Col_RangeOrder.DataType = typeof(bool);
            Col_RootPrice.DataType = typeof(decimal);
            Col_UseDisplayQty.DataType = typeof(bool);
            Col_MaxDisplayQty.DataType = typeof(long);
            Col_Leg.DataType = typeof(long);
            Col_Legs.DataType = typeof(long);
            Col_TmtOrderStratID.DataType = typeof(long);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(11, 82);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelTop);
            this.splitContainer.Panel1.Click += new System.EventHandler(this.BringToFront_Click);
            this.splitContainer.Panel1MinSize = 24;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.splContainerGrids);
            this.splitContainer.Panel2MinSize = 24;
            this.splitContainer.Size = new System.Drawing.Size(1476, 658);
            this.splitContainer.SplitterDistance = 41;
            this.splitContainer.SplitterWidth = 2;
            this.splitContainer.TabIndex = 8;
            this.splitContainer.TabStop = false;
            // 
            // panelTop
            // 
            this.panelTop.AutoSize = true;
            this.panelTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // 
            // panelTop.ClientArea
            // 
            this.panelTop.ClientArea.Controls.Add(this.panelEquityRatio);
            this.panelTop.ClientArea.Controls.Add(this.panelEquity);
            this.panelTop.ClientArea.Controls.Add(this.panelSharesTraded);
            this.panelTop.ClientArea.Controls.Add(this.panelDayTotal);
            this.panelTop.ClientArea.Controls.Add(this.panelDayRealized);
            this.panelTop.ClientArea.Controls.Add(this.panelDayUnrealized);
            this.panelTop.ClientArea.Controls.Add(this.panelAccounts);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(4);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1476, 41);
            this.panelTop.TabIndex = 9;
            // 
            // panelEquityRatio
            // 
            // 
            // panelEquityRatio.ClientArea
            // 
            this.panelEquityRatio.ClientArea.Controls.Add(this.lblTopEquityRatio);
            this.panelEquityRatio.ClientArea.Controls.Add(this.lblTopTitleEquityRatio);
            this.panelEquityRatio.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelEquityRatio.Location = new System.Drawing.Point(828, 0);
            this.panelEquityRatio.Margin = new System.Windows.Forms.Padding(4);
            this.panelEquityRatio.Name = "panelEquityRatio";
            this.panelEquityRatio.Size = new System.Drawing.Size(128, 41);
            this.panelEquityRatio.TabIndex = 15;
            // 
            // lblTopEquityRatio
            // 
            appearance49.FontData.BoldAsString = "True";
            this.lblTopEquityRatio.Appearance = appearance49;
            this.lblTopEquityRatio.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopEquityRatio.Location = new System.Drawing.Point(0, 25);
            this.lblTopEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopEquityRatio.Name = "lblTopEquityRatio";
            this.lblTopEquityRatio.Size = new System.Drawing.Size(93, 22);
            this.lblTopEquityRatio.TabIndex = 6;
            this.lblTopEquityRatio.Text = "0";
            this.lblTopEquityRatio.UseAppStyling = false;
            this.lblTopEquityRatio.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleEquityRatio
            // 
            this.lblTopTitleEquityRatio.Location = new System.Drawing.Point(0, 4);
            this.lblTopTitleEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleEquityRatio.Name = "lblTopTitleEquityRatio";
            this.lblTopTitleEquityRatio.Size = new System.Drawing.Size(93, 22);
            this.lblTopTitleEquityRatio.TabIndex = 5;
            this.lblTopTitleEquityRatio.Text = "Equity Ratio";
            // 
            // panelEquity
            // 
            // 
            // panelEquity.ClientArea
            // 
            this.panelEquity.ClientArea.Controls.Add(this.lblTopEquity);
            this.panelEquity.ClientArea.Controls.Add(this.lblTopTitleEquity);
            this.panelEquity.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelEquity.Location = new System.Drawing.Point(700, 0);
            this.panelEquity.Margin = new System.Windows.Forms.Padding(4);
            this.panelEquity.Name = "panelEquity";
            this.panelEquity.Size = new System.Drawing.Size(128, 41);
            this.panelEquity.TabIndex = 17;
            // 
            // lblTopEquity
            // 
            appearance14.FontData.BoldAsString = "True";
            this.lblTopEquity.Appearance = appearance14;
            this.lblTopEquity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopEquity.Location = new System.Drawing.Point(0, 25);
            this.lblTopEquity.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopEquity.Name = "lblTopEquity";
            this.lblTopEquity.Size = new System.Drawing.Size(114, 22);
            this.lblTopEquity.TabIndex = 3;
            this.lblTopEquity.Text = "0";
            this.lblTopEquity.UseAppStyling = false;
            this.lblTopEquity.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleEquity
            // 
            this.lblTopTitleEquity.Location = new System.Drawing.Point(0, 4);
            this.lblTopTitleEquity.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleEquity.Name = "lblTopTitleEquity";
            this.lblTopTitleEquity.Size = new System.Drawing.Size(93, 22);
            this.lblTopTitleEquity.TabIndex = 2;
            this.lblTopTitleEquity.Text = "Equity";
            // 
            // panelSharesTraded
            // 
            // 
            // panelSharesTraded.ClientArea
            // 
            this.panelSharesTraded.ClientArea.Controls.Add(this.lblTopTradedShares);
            this.panelSharesTraded.ClientArea.Controls.Add(this.lblTopTitleTradedShares);
            this.panelSharesTraded.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelSharesTraded.Location = new System.Drawing.Point(572, 0);
            this.panelSharesTraded.Margin = new System.Windows.Forms.Padding(4);
            this.panelSharesTraded.Name = "panelSharesTraded";
            this.panelSharesTraded.Size = new System.Drawing.Size(128, 41);
            this.panelSharesTraded.TabIndex = 18;
            // 
            // lblTopTradedShares
            // 
            appearance50.FontData.BoldAsString = "True";
            this.lblTopTradedShares.Appearance = appearance50;
            this.lblTopTradedShares.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopTradedShares.Location = new System.Drawing.Point(0, 25);
            this.lblTopTradedShares.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTradedShares.Name = "lblTopTradedShares";
            this.lblTopTradedShares.Size = new System.Drawing.Size(126, 22);
            this.lblTopTradedShares.TabIndex = 3;
            this.lblTopTradedShares.Text = "0";
            this.lblTopTradedShares.UseAppStyling = false;
            this.lblTopTradedShares.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleTradedShares
            // 
            this.lblTopTitleTradedShares.Location = new System.Drawing.Point(0, 4);
            this.lblTopTitleTradedShares.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleTradedShares.Name = "lblTopTitleTradedShares";
            this.lblTopTitleTradedShares.Size = new System.Drawing.Size(109, 22);
            this.lblTopTitleTradedShares.TabIndex = 2;
            this.lblTopTitleTradedShares.Text = "Shrs Traded";
            // 
            // panelDayTotal
            // 
            // 
            // panelDayTotal.ClientArea
            // 
            this.panelDayTotal.ClientArea.Controls.Add(this.lblTopDayTotal);
            this.panelDayTotal.ClientArea.Controls.Add(this.lblTopTitleDayTotal);
            this.panelDayTotal.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDayTotal.Location = new System.Drawing.Point(444, 0);
            this.panelDayTotal.Margin = new System.Windows.Forms.Padding(4);
            this.panelDayTotal.Name = "panelDayTotal";
            this.panelDayTotal.Size = new System.Drawing.Size(128, 41);
            this.panelDayTotal.TabIndex = 19;
            // 
            // lblTopDayTotal
            // 
            appearance51.FontData.BoldAsString = "True";
            this.lblTopDayTotal.Appearance = appearance51;
            this.lblTopDayTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopDayTotal.Location = new System.Drawing.Point(0, 25);
            this.lblTopDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopDayTotal.Name = "lblTopDayTotal";
            this.lblTopDayTotal.Size = new System.Drawing.Size(114, 22);
            this.lblTopDayTotal.TabIndex = 3;
            this.lblTopDayTotal.Text = "0";
            this.lblTopDayTotal.UseAppStyling = false;
            this.lblTopDayTotal.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleDayTotal
            // 
            this.lblTopTitleDayTotal.AutoSize = true;
            this.lblTopTitleDayTotal.Location = new System.Drawing.Point(0, 4);
            this.lblTopTitleDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleDayTotal.Name = "lblTopTitleDayTotal";
            this.lblTopTitleDayTotal.Size = new System.Drawing.Size(62, 17);
            this.lblTopTitleDayTotal.TabIndex = 2;
            this.lblTopTitleDayTotal.Text = "Day Total";
            // 
            // panelDayRealized
            // 
            // 
            // panelDayRealized.ClientArea
            // 
            this.panelDayRealized.ClientArea.Controls.Add(this.lblTopDayRealized);
            this.panelDayRealized.ClientArea.Controls.Add(this.lblTopTitleDayRealized);
            this.panelDayRealized.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDayRealized.Location = new System.Drawing.Point(316, 0);
            this.panelDayRealized.Margin = new System.Windows.Forms.Padding(4);
            this.panelDayRealized.Name = "panelDayRealized";
            this.panelDayRealized.Size = new System.Drawing.Size(128, 41);
            this.panelDayRealized.TabIndex = 20;
            // 
            // lblTopDayRealized
            // 
            appearance52.FontData.BoldAsString = "True";
            this.lblTopDayRealized.Appearance = appearance52;
            this.lblTopDayRealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopDayRealized.Location = new System.Drawing.Point(0, 25);
            this.lblTopDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopDayRealized.Name = "lblTopDayRealized";
            this.lblTopDayRealized.Size = new System.Drawing.Size(114, 22);
            this.lblTopDayRealized.TabIndex = 3;
            this.lblTopDayRealized.Text = "0";
            this.lblTopDayRealized.UseAppStyling = false;
            this.lblTopDayRealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleDayRealized
            // 
            this.lblTopTitleDayRealized.Location = new System.Drawing.Point(0, 4);
            this.lblTopTitleDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleDayRealized.Name = "lblTopTitleDayRealized";
            this.lblTopTitleDayRealized.Size = new System.Drawing.Size(114, 22);
            this.lblTopTitleDayRealized.TabIndex = 2;
            this.lblTopTitleDayRealized.Text = "Day Realized";
            // 
            // panelDayUnrealized
            // 
            // 
            // panelDayUnrealized.ClientArea
            // 
            this.panelDayUnrealized.ClientArea.Controls.Add(this.lblTopDayUnrealized);
            this.panelDayUnrealized.ClientArea.Controls.Add(this.lblTopTitleDayUnrealized);
            this.panelDayUnrealized.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDayUnrealized.Location = new System.Drawing.Point(188, 0);
            this.panelDayUnrealized.Margin = new System.Windows.Forms.Padding(4);
            this.panelDayUnrealized.Name = "panelDayUnrealized";
            this.panelDayUnrealized.Size = new System.Drawing.Size(128, 41);
            this.panelDayUnrealized.TabIndex = 21;
            // 
            // lblTopDayUnrealized
            // 
            this.lblTopDayUnrealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopDayUnrealized.Location = new System.Drawing.Point(0, 25);
            this.lblTopDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopDayUnrealized.Name = "lblTopDayUnrealized";
            this.lblTopDayUnrealized.Size = new System.Drawing.Size(114, 22);
            this.lblTopDayUnrealized.TabIndex = 3;
            this.lblTopDayUnrealized.Text = "0";
            this.lblTopDayUnrealized.UseAppStyling = false;
            this.lblTopDayUnrealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleDayUnrealized
            // 
            this.lblTopTitleDayUnrealized.AutoSize = true;
            this.lblTopTitleDayUnrealized.Location = new System.Drawing.Point(0, 4);
            this.lblTopTitleDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleDayUnrealized.Name = "lblTopTitleDayUnrealized";
            this.lblTopTitleDayUnrealized.Size = new System.Drawing.Size(96, 17);
            this.lblTopTitleDayUnrealized.TabIndex = 2;
            this.lblTopTitleDayUnrealized.Text = "Day Unrealized";
            // 
            // panelAccounts
            // 
            // 
            // panelAccounts.ClientArea
            // 
            this.panelAccounts.ClientArea.Controls.Add(this.ucAccounts);
            this.panelAccounts.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelAccounts.Location = new System.Drawing.Point(0, 0);
            this.panelAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.panelAccounts.Name = "panelAccounts";
            this.panelAccounts.Size = new System.Drawing.Size(188, 41);
            this.panelAccounts.TabIndex = 22;
            // 
            // ucAccounts
            // 
            this.ucAccounts.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.ucAccounts.AutoSuggestFilterMode = Infragistics.Win.AutoSuggestFilterMode.Contains;
            this.ucAccounts.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ucAccounts.LimitToList = true;
            this.ucAccounts.Location = new System.Drawing.Point(4, 11);
            this.ucAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.ucAccounts.MaxDropDownItems = 40;
            this.ucAccounts.Name = "ucAccounts";
            this.ucAccounts.Size = new System.Drawing.Size(171, 24);
            this.ucAccounts.TabIndex = 3;
            // 
            // splContainerGrids
            // 
            this.splContainerGrids.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splContainerGrids.Location = new System.Drawing.Point(0, 0);
            this.splContainerGrids.Margin = new System.Windows.Forms.Padding(4);
            this.splContainerGrids.Name = "splContainerGrids";
            this.splContainerGrids.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splContainerGrids.Panel1
            // 
            this.splContainerGrids.Panel1.Controls.Add(this.ugvOpenOrders);
            // 
            // splContainerGrids.Panel2
            // 
            this.splContainerGrids.Panel2.Controls.Add(this.ultraTabControl1);
            this.splContainerGrids.Size = new System.Drawing.Size(1476, 615);
            this.splContainerGrids.SplitterDistance = 230;
            this.splContainerGrids.SplitterWidth = 5;
            this.splContainerGrids.TabIndex = 0;
            // 
            // ugvOpenOrders
            // 
            this.ugvOpenOrders.ContextMenuStrip = this.cmsOpenOrders;
            this.ugvOpenOrders.DataSource = this.udsOpenOrders;
            CmbColumnDelete.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            CmbColumnDelete.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            CmbColumnDelete.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            CmbColumnDelete.Header.Editor = null;
            CmbColumnDelete.Header.VisiblePosition = 0;
            CmbColumnDelete.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
            CmbColumnDelete.Width = 71;
            ColSymbol.Header.Editor = null;
            ColSymbol.Header.VisiblePosition = 1;
            ColSymbol.Width = 66;
            ColAction.Header.Editor = null;
            ColAction.Header.VisiblePosition = 2;
            ColAction.Width = 53;
            ColStatus.Header.Editor = null;
            ColStatus.Header.VisiblePosition = 3;
            appearance57.TextHAlignAsString = "Right";
            ColAvgPrice.CellAppearance = appearance57;
            ColAvgPrice.Header.Editor = null;
            ColAvgPrice.Header.VisiblePosition = 11;
            ColAvgPrice.Width = 56;
            appearance58.TextHAlignAsString = "Right";
            ColShares.CellAppearance = appearance58;
            ColShares.Header.Editor = null;
            ColShares.Header.VisiblePosition = 6;
            ColShares.Width = 59;
            appearance59.TextHAlignAsString = "Right";
            ColExecuted.CellAppearance = appearance59;
            ColExecuted.Header.Editor = null;
            ColExecuted.Header.VisiblePosition = 7;
            ColExecuted.Width = 66;
            ColRoute.Header.Editor = null;
            ColRoute.Header.VisiblePosition = 5;
            ColRoute.Width = 55;
            ColOrderNumber.Header.Editor = null;
            ColOrderNumber.Header.VisiblePosition = 12;
            ColType.Header.Editor = null;
            ColType.Header.VisiblePosition = 4;
            ColType.Width = 55;
            appearance9.TextHAlignAsString = "Right";
            ColPadding.CellAppearance = appearance9;
            ColPadding.Header.Editor = null;
            ColPadding.Header.VisiblePosition = 8;
            ColPadding.Width = 58;
            Col_Time.CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.FormattedText;
            Col_Time.Header.Editor = null;
            Col_Time.Header.VisiblePosition = 14;
            Col_Time.MaskInput = "{LOC}hh:mm:ss";
            ColUser.Header.Editor = null;
            ColUser.Header.VisiblePosition = 13;
            Account.Header.Editor = null;
            Account.Header.VisiblePosition = 15;
            colRateLimit.Header.Editor = null;
            colRateLimit.Header.VisiblePosition = 40;
            colMode.Header.Editor = null;
            colMode.Header.VisiblePosition = 16;
            colshortExempt.Header.Editor = null;
            colshortExempt.Header.VisiblePosition = 17;
            colStartTime.CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.FormattedText;
            colStartTime.Header.Editor = null;
            colStartTime.Header.VisiblePosition = 18;
            colDetails.Header.Editor = null;
            colDetails.Header.VisiblePosition = 19;
            ColAccountType.Header.Editor = null;
            ColAccountType.Header.VisiblePosition = 20;
            appearance65.TextHAlignAsString = "Right";
            colStopPrice.CellAppearance = appearance65;
            colStopPrice.Header.Editor = null;
            colStopPrice.Header.VisiblePosition = 10;
            colStopPrice.Width = 60;
            appearance66.TextHAlignAsString = "Right";
            colSymCode.CellAppearance = appearance66;
            colSymCode.Header.Editor = null;
            colSymCode.Header.VisiblePosition = 21;
            appearance67.TextHAlignAsString = "Right";
            colMktAverage.CellAppearance = appearance67;
            colMktAverage.Header.Editor = null;
            colMktAverage.Header.VisiblePosition = 22;
            appearance68.TextHAlignAsString = "Right";
            colLMTPrice.CellAppearance = appearance68;
            colLMTPrice.Header.Editor = null;
            colLMTPrice.Header.VisiblePosition = 9;
            colLMTPrice.Width = 57;
            colExpiration.Header.Editor = null;
            colExpiration.Header.VisiblePosition = 23;
            Col_ClOrdId.Header.Editor = null;
            Col_ClOrdId.Header.VisiblePosition = 25;
            colText.Header.Editor = null;
            colText.Header.VisiblePosition = 24;
            colRootSymbol.Header.Editor = null;
            colRootSymbol.Header.VisiblePosition = 27;
            colTradedSymbol.Header.Editor = null;
            colTradedSymbol.Header.VisiblePosition = 28;
            colSecurityType.Header.Editor = null;
            colSecurityType.Header.VisiblePosition = 29;
            colPutCall.Header.Editor = null;
            colPutCall.Header.VisiblePosition = 30;
            appearance69.TextHAlignAsString = "Right";
            colStrikePrice.CellAppearance = appearance69;
            colStrikePrice.Header.Editor = null;
            colStrikePrice.Header.VisiblePosition = 31;
            colOptExpDate.Header.Editor = null;
            colOptExpDate.Header.VisiblePosition = 32;
            colOrdPegDiff.Header.Editor = null;
            colOrdPegDiff.Header.VisiblePosition = 33;
            colRangeOrder.Header.Editor = null;
            colRangeOrder.Header.VisiblePosition = 34;
            colRangePairClOrdID.Header.Editor = null;
            colRangePairClOrdID.Header.VisiblePosition = 35;
            colOpenClose.Header.Editor = null;
            colOpenClose.Header.VisiblePosition = 36;
            appearance70.TextHAlignAsString = "Right";
            colRootPrice.CellAppearance = appearance70;
            colRootPrice.Header.Editor = null;
            colRootPrice.Header.VisiblePosition = 37;
            colUseDisplayQty.Header.Editor = null;
            colUseDisplayQty.Header.VisiblePosition = 38;
            colMaxDisplayQty.Header.Editor = null;
            colMaxDisplayQty.Header.VisiblePosition = 39;
            colUserOrderID.Header.Editor = null;
            colUserOrderID.Header.VisiblePosition = 26;
            colLeg.Header.Editor = null;
            colLeg.Header.VisiblePosition = 41;
            colLegs.Header.Editor = null;
            colLegs.Header.VisiblePosition = 42;
            colStrategy.Header.Editor = null;
            colStrategy.Header.VisiblePosition = 43;
            colLegRefID.Header.Editor = null;
            colLegRefID.Header.VisiblePosition = 44;
            colLegSecType.Header.Editor = null;
            colLegSecType.Header.VisiblePosition = 45;
            colTmtOrderStratID.Header.Editor = null;
            colTmtOrderStratID.Header.VisiblePosition = 46;
            colStrategyCode.Header.Editor = null;
            colStrategyCode.Header.VisiblePosition = 47;
            colExecInst.Header.Editor = null;
            colExecInst.Header.VisiblePosition = 48;
            ultraGridBand1.Columns.AddRange(new object[] {
            CmbColumnDelete,
            ColSymbol,
            ColAction,
            ColStatus,
            ColAvgPrice,
            ColShares,
            ColExecuted,
            ColRoute,
            ColOrderNumber,
            ColType,
            ColPadding,
            Col_Time,
            ColUser,
            Account,
            colRateLimit,
            colMode,
            colshortExempt,
            colStartTime,
            colDetails,
            ColAccountType,
            colStopPrice,
            colSymCode,
            colMktAverage,
            colLMTPrice,
            colExpiration,
            Col_ClOrdId,
            colText,
            colRootSymbol,
            colTradedSymbol,
            colSecurityType,
            colPutCall,
            colStrikePrice,
            colOptExpDate,
            colOrdPegDiff,
            colRangeOrder,
            colRangePairClOrdID,
            colOpenClose,
            colRootPrice,
            colUseDisplayQty,
            colMaxDisplayQty,
            colUserOrderID,
            colLeg,
            colLegs,
            colStrategy,
            colLegRefID,
            colLegSecType,
            colTmtOrderStratID,
            colStrategyCode,
            colExecInst});
            RowLayout_Orders.ColumnInfos.AddRange(new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo[] {
            rowLayoutColumnInfo1,
            rowLayoutColumnInfo2,
            rowLayoutColumnInfo3,
            rowLayoutColumnInfo4,
            rowLayoutColumnInfo5,
            rowLayoutColumnInfo6,
            rowLayoutColumnInfo7,
            rowLayoutColumnInfo8,
            rowLayoutColumnInfo9,
            rowLayoutColumnInfo10,
            rowLayoutColumnInfo11,
            rowLayoutColumnInfo12,
            rowLayoutColumnInfo13,
            rowLayoutColumnInfo14,
            rowLayoutColumnInfo15,
            rowLayoutColumnInfo16,
            rowLayoutColumnInfo17,
            rowLayoutColumnInfo18,
            rowLayoutColumnInfo19,
            rowLayoutColumnInfo20,
            rowLayoutColumnInfo21,
            rowLayoutColumnInfo22,
            rowLayoutColumnInfo23,
            rowLayoutColumnInfo24,
            rowLayoutColumnInfo25,
            rowLayoutColumnInfo26,
            rowLayoutColumnInfo27,
            rowLayoutColumnInfo28,
            rowLayoutColumnInfo29,
            rowLayoutColumnInfo30,
            rowLayoutColumnInfo31,
            rowLayoutColumnInfo32,
            rowLayoutColumnInfo33,
            rowLayoutColumnInfo34,
            rowLayoutColumnInfo35,
            rowLayoutColumnInfo36,
            rowLayoutColumnInfo37,
            rowLayoutColumnInfo38,
            rowLayoutColumnInfo39,
            rowLayoutColumnInfo40,
            rowLayoutColumnInfo41,
            rowLayoutColumnInfo42,
            rowLayoutColumnInfo43,
            rowLayoutColumnInfo44,
            rowLayoutColumnInfo45,
            rowLayoutColumnInfo46,
            rowLayoutColumnInfo47,
            rowLayoutColumnInfo48,
            rowLayoutColumnInfo49});
            RowLayout_Orders.RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            ultraGridBand1.RowLayouts.AddRange(new Infragistics.Win.UltraWinGrid.RowLayout[] {
            RowLayout_Orders});
            this.ugvOpenOrders.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugvOpenOrders.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvOpenOrders.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOpenOrders.DisplayLayout.GroupByBox.Hidden = true;
            this.ugvOpenOrders.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvOpenOrders.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvOpenOrders.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvOpenOrders.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance25.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.ugvOpenOrders.DisplayLayout.Override.CellAppearance = appearance25;
            this.ugvOpenOrders.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugvOpenOrders.DisplayLayout.Override.CellPadding = 0;
            appearance29.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            this.ugvOpenOrders.DisplayLayout.Override.GroupByRowAppearance = appearance29;
            this.ugvOpenOrders.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.ugvOpenOrders.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOpenOrders.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.ugvOpenOrders.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ugvOpenOrders.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugvOpenOrders.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugvOpenOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugvOpenOrders.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ugvOpenOrders.Location = new System.Drawing.Point(0, 0);
            this.ugvOpenOrders.Margin = new System.Windows.Forms.Padding(4);
            this.ugvOpenOrders.Name = "ugvOpenOrders";
            this.ugvOpenOrders.Size = new System.Drawing.Size(1476, 230);
            this.ugvOpenOrders.TabIndex = 0;
            this.ugvOpenOrders.Text = "ultraGrid5";
            this.ugvOpenOrders.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOpenOrders.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugvOrdersUpper_ClickCellButton);
            this.ugvOpenOrders.Click += new System.EventHandler(this.ugvPortofolio_Click);
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl4);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl5);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(1476, 380);
            this.ultraTabControl1.TabIndex = 1;
            this.ultraTabControl1.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Open Positions";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Closed Positions";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "Trade Aggregator ";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Order History";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "Account Details";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab4,
            ultraTab3,
            ultraTab5});
            this.ultraTabControl1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ultraTabControl1.Click += new System.EventHandler(this.BringToFront_Click);
            this.ultraTabControl1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraTabControl1_MouseClick);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(1472, 353);
            // 
            // ugpdPortofolio
            // 
            this.ugpdPortofolio.Grid = this.ugvOpenOrders;
            // 
            // contextMenuStripPortfolio
            // 
            this.contextMenuStripPortfolio.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideOrdersPanelToolStripMenuItemP,
            this.hideTabsPanelToolStripMenuItemP,
            this.toolStripSeparator1,
            this.preferencesToolStripMenuItem1});
            this.contextMenuStripPortfolio.Name = "contextMenuStripPortfolio";
            this.contextMenuStripPortfolio.Size = new System.Drawing.Size(241, 139);
            this.contextMenuStripPortfolio.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripPortfolio_Opening);
            // 
            // hideOrdersPanelToolStripMenuItemP
            // 
            this.hideOrdersPanelToolStripMenuItemP.Name = "hideOrdersPanelToolStripMenuItemP";
            this.hideOrdersPanelToolStripMenuItemP.Size = new System.Drawing.Size(240, 32);
            this.hideOrdersPanelToolStripMenuItemP.Text = "Hide Orders Panel";
            this.hideOrdersPanelToolStripMenuItemP.Click += new System.EventHandler(this.hideOrdersPanelToolStripMenuItem_Click);
            // 
            // hideTabsPanelToolStripMenuItemP
            // 
            this.hideTabsPanelToolStripMenuItemP.Name = "hideTabsPanelToolStripMenuItemP";
            this.hideTabsPanelToolStripMenuItemP.Size = new System.Drawing.Size(240, 32);
            this.hideTabsPanelToolStripMenuItemP.Text = "Hide Tabs Panel";
            this.hideTabsPanelToolStripMenuItemP.Click += new System.EventHandler(this.hideTabsPanelToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(237, 6);
            // 
            // preferencesToolStripMenuItem1
            // 
            this.preferencesToolStripMenuItem1.Name = "preferencesToolStripMenuItem1";
            this.preferencesToolStripMenuItem1.Size = new System.Drawing.Size(240, 32);
            this.preferencesToolStripMenuItem1.Text = "Preferences";
            // 
            // PortfolioForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(1498, 751);
            this.ContextMenuStrip = this.contextMenuStripPortfolio;
            this.Controls.Add(this.splitContainer);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(19, 22, 19, 22);
            this.Name = "PortfolioForm";
            this.Text = "Portfolio";
            this.WindowLocation = new System.Drawing.Point(15, 15);
            this.WindowSize = new System.Drawing.Size(1498, 751);
            this.Load += new System.EventHandler(this.PortfolioForm_Load);
            this.VisibleChanged += new System.EventHandler(this.PortfolioForm_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PortfolioForm_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PortfolioForm_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PortfolioForm_KeyUp);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PortfolioForm_PreviewKeyDown);
            this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
            this.Controls.SetChildIndex(this.splitContainer, 0);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.cmsOpenOrders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udsOpenOrders)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelTop.ClientArea.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelEquityRatio.ClientArea.ResumeLayout(false);
            this.panelEquityRatio.ResumeLayout(false);
            this.panelEquity.ClientArea.ResumeLayout(false);
            this.panelEquity.ResumeLayout(false);
            this.panelSharesTraded.ClientArea.ResumeLayout(false);
            this.panelSharesTraded.ResumeLayout(false);
            this.panelDayTotal.ClientArea.ResumeLayout(false);
            this.panelDayTotal.ClientArea.PerformLayout();
            this.panelDayTotal.ResumeLayout(false);
            this.panelDayRealized.ClientArea.ResumeLayout(false);
            this.panelDayRealized.ResumeLayout(false);
            this.panelDayUnrealized.ClientArea.ResumeLayout(false);
            this.panelDayUnrealized.ClientArea.PerformLayout();
            this.panelDayUnrealized.ResumeLayout(false);
            this.panelAccounts.ClientArea.ResumeLayout(false);
            this.panelAccounts.ClientArea.PerformLayout();
            this.panelAccounts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ucAccounts)).EndInit();
            this.splContainerGrids.Panel1.ResumeLayout(false);
            this.splContainerGrids.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splContainerGrids)).EndInit();
            this.splContainerGrids.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvOpenOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.contextMenuStripPortfolio.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
