/*
 * Holds the fixed text codes that the order, account, limit, message and account-opening code
 * stores and compares, grouped into classes that do nothing but carry constants. A value counts
 * for its exact text, not for its member name, and several names differ from their text. Some
 * texts repeat across classes, and OBMENOInfo compares against many of the same texts as string
 * literals rather than through these constants, so changing a value here does not change those
 * checks. NotificationStatus is the one class here that holds static fields instead of constants.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using lib.util;
using obmeno.order;

namespace obmeno.info
{
    /// <summary>
    /// Keys for per-account remark settings. Lookups must use the value text rather than the member
    /// name, and the two often differ: US_Account, for example, is stored as DALREREL_US_ACC.
    /// </summary>
    public class CaccRemark
    {
        public const string BrokerAccount = "ACC";
        public const string BrokerAccountPwd = "ACC_PWD";
        public const string BrokerClearingAccount = "CLR_ACC";
        public const string TSFAccount = "TSF";
        public const string PNSInvestorId = "PNS_INVESTOR_ID";
        public const string US_Account = "DALREREL_US_ACC";
        public const string HK_Account = "DALREREL_HK_ACC";
        public const string TW_Account = "TW_ACC";
        public const string GlobalFutures_Account = "GFUT_ACC";
        public const string ChinaB_Shenzhen_Account = "CHINA_B_SZ_ACC";
        public const string ChinaB_Shanghai_Account = "CHINA_B_SS_ACC";
        public const string ChinaB_Shenzhen_InvestorCode = "CHINA_B_SZ_IC";
        public const string ChinaB_Shanghai_InvestorCode = "CHINA_B_SS_IC";
        public const string FIXOnBehalfOfCompId = "FIX_BEHALF_COMP_ID";
        public const string FIXSenderLocationID = "FIX_SENDER_LOCATION_ID";
        public const string USCommRate = "US_COMM_RATE";
        public const string USMinComm = "US_MIN_COMM";
        public const string DayTrade = "DAY_TRADE";
        /// <summary>
        /// The names say JalneRa but the stored keys begin "WELREVIA_". The keys have to stay as
        /// they are to match saved remarks.
        /// </summary>
        public const string JalneRaMaxPPLimit = "WELREVIA_MAX_PP";
        public const string JalneRaAgreedMarketValue = "WELREVIA_AGREED_MV";
        public const string JalneRaCashOutApproval = "WELREVIA_CASH_OUT_APP";
        public const string JalneRaWaiveStmtFee = "WELREVIA_WAIVE_STMT";
        public const string AAStocksUSUser = "AASTOCK_US_USER";
        public const string AAStocksUSPwd = "AASTOCK_US_PWD";
        /// <summary>
        /// The names say JalnoLix but the stored keys begin "CTP_". The keys have to stay as they
        /// are to match saved remarks.
        /// </summary>
        public const string JalnoLixSpecialClient = "CTP_SPC";
        public const string JalnoLixLowBrokerageClient = "CTP_LBC";
        public const string MaxIPOLoanLimit = "MAX_IPO_LOAN";
        public const string PortfolioHiddenAccount = "POFO_HID_ACC";
        public const string DefaultT1SessionOrder = "DEFAULT_T1_ORDER";
        public const string GTSX_Account = "GTSX_ACC";
        public const string OddLotTradeBRIBEVIK = "ODD_LOT_TRADE_BRIBEVIK";
        public const string WebDefaultOrderType = "WEB_DEFAULT_ORDER";
        public const string LitcowUserID = "LITCOW_USER_ID";
        public const string LitcowUserPwd = "LITCOW_USER_PWD";
        /// <summary>
        /// The three ALLOW_ flags repeat for the suffixes I, M and TS, making nine separate keys,
        /// each spelled the same as its member name.
        /// </summary>
        public const string ALLOW_SHORTSELL_I = "ALLOW_SHORTSELL_I";
        public const string ALLOW_FORCEKEY_I = "ALLOW_FORCEKEY_I";
        public const string ALLOW_AMALGAMAT_I = "ALLOW_AMALGAMAT_I";
        public const string ALLOW_SHORTSELL_M = "ALLOW_SHORTSELL_M";
        public const string ALLOW_FORCEKEY_M = "ALLOW_FORCEKEY_M";
        public const string ALLOW_AMALGAMAT_M = "ALLOW_AMALGAMAT_M";
        public const string ALLOW_SHORTSELL_TS = "ALLOW_SHORTSELL_TS";
        public const string ALLOW_FORCEKEY_TS = "ALLOW_FORCEKEY_TS";
        public const string ALLOW_AMALGAMAT_TS = "ALLOW_AMALGAMAT_TS";
        public const string TradeUSOptions = "TRADE_US_OPT";
        public const string TradeVirtualAsset = "TRADE_VA";
        public const string TradeChinaConnect = "TRADE_CC";
    }

    public class FIXOrderRemark
    {
        public const string CompId = "comp_id";
        public const string SubId = "sub_id";
        public const string ClOrderId = "cl_order_id";
        public const string OrigClOrderId = "orig_cl_order_id";
    }

    /// <summary>
    /// CHARGES is the key OBMENOInfo.getOrderCharges reads from order_remark, written there as a
    /// literal, so both places must keep the same text.
    /// </summary>
    public class OrderRemark
    {
        public const string Charges = "CHARGES";
    }
    
    /// <summary>
    /// Shares A and S with ProStatus, but its third state is R where ProStatus uses I.
    /// </summary>
    public class AEStatus
    {
        public const string Active = "A";
        public const string Suspended = "S";
        public const string Resigned = "R";
    }

    public class ProStatus
    {
        public const string Active = "A";
        public const string Suspended = "S";
        public const string Inactive = "I";
    }

    /// <summary>
    /// Exchange codes compared throughout OBMENOInfo, which writes many of them as literals with
    /// the same text, such as HKEX, PRE-IPO, SH-A, HKF and HKSF.
    /// </summary>
    public class ExchangeCode
    {
        public const string US = "US";
        public const string OSL = "OSL";
        public const string HKEX = "HKEX";
        public const string TW = "TW";
        public const string TWF = "TWF";
        public const string CHN_ShanghaiA = "SH-A";
        public const string CHN_ShenzhenA = "SZ-A";
        public const string CHN_ShenzhenB = "SZ-B";
        public const string CHN_ShanghaiB = "SH-B";
        public const string InteractiveBroker = "IB";
        /// <summary>
        /// PRE-IPO and PHK-IPO are the two codes isPreIPOExchange accepts, but only PRE-IPO gets
        /// five-digit padding in formatProductCode.
        /// </summary>
        public const string PreIPO_HK = "PRE-IPO";
        public const string Philip_PreIPO = "PHK-IPO";
        public const string SG = "SG";
        public const string JP = "JPN";
        public const string AU = "AUS";
        public const string UK = "UK";
        public const string GE = "GE";
        public const string AutoInvest = "AUTOINVEST";
        public const string Dummy = "DUMMY";
        public const string All = "ALL";
        public const string Index = "IDX";
        /// <summary>
        /// HKF and HKSF are the pair isHKFuturesOrStockOptionExchange tests; with a trailing + on
        /// the product code they also switch on the month shortcut in formatProductCode.
        /// </summary>
        public const string HKF = "HKF";
        public const string HKSF = "HKSF";
        /// <summary>
        /// US-OPT is one of the codes isPremiumStyleStockOption accepts for any product type.
        /// </summary>
        public const string USOptions = "US-OPT";
        public const string HKMEX = "HKMEX";
        public const string LME = "LME";
        public const string CME = "CME";
        public const string CBOT = "CBOT";
        public const string IPE = "IPE";
        public const string ICE = "ICE";
        public const string NYBOT = "NYBOT";
        public const string TOCOM = "TOCOM";
        public const string Liffe = "LIFFE";
        public const string SGX = "SGX";
        public const string XEurex = "XEUREX";
    }

    /// <summary>
    /// Three of the four ids reuse ExchangeCode constants and follow any change made there; CCCG is
    /// its own text.
    /// </summary>
    public class RoutingId
    {
        public const string HKEX = ExchangeCode.HKEX;
        public const string HKF = ExchangeCode.HKF;
        public const string HKSF = ExchangeCode.HKSF;
        public const string CCCG = "CCCG";
    }

    public class IndexCode
    {
        public const string HSI = "HSI";
        public const string GEM = "GEM";
        public const string HKL = "HKL";
    }

    /// <summary>
    /// Both values begin with a hyphen, so joined to a name X they read X-ORDER and X-CR.
    /// </summary>
    public class QueueSuffix
    {
        public const string OrderQueue = "-ORDER";
        public const string CRQueue = "-CR";
    }

    /// <summary>
    /// ClientAcc, ClientGrp and User carry the same text as the like-named TradingLimitType
    /// members, while ClientOrderGroup here is ClntOrdGrp, which TradingLimitType does not have.
    /// </summary>
    public class ShortcutType
    {
        public const string ClientAcc = "ClientAcc";
        public const string ClientGroup = "ClientGrp";
        public const string ClientOrderGroup = "ClntOrdGrp";
        public const string User = "User";
    }

    /// <summary>
    /// Sequence names. AccOpenSeq's text ACC_OPEN_SEQ is also the literal generatePin passes to the
    /// sequence generator, and IPOOrderNo is stored as IPO_ORDER without a _NO ending.
    /// </summary>
    public class GeneratorKey
    {
        public const string AmendId = "AMEND_ID";
        public const string ClOrderNo = "CL_ORDER_NO";
        public const string OrderId = "ORDER_ID";
        public const string OrderNo = "ORDER_NO";
        public const string UnsolicitedOrderNo = "UNSOLICITED_ORDER_NO";
        public const string MatchTradeId = "MATCH_TRADE_ID";
        public const string IPOOrderNo = "IPO_ORDER";
        public const string IVRSCacc = "IVRS_CACC";
        public const string FinetNews = "FINET_NEWS";
        public const string IBOrderId = "IB_ORDER_ID";
        public const string AccOpenSeq = "ACC_OPEN_SEQ";
        public const string ProductConv = "PRODUCT_CONV";
        public const string ClientOrdGroupPort = "CLIENT_ORD_GROUP_PORT";
        public const string CSCOrderId = "CSC_ORDER_ID";
        public const string OCGClientOrderId = "OCG_CLIENT_ORDER_ID";
        public const string OCGTradeReportId = "OCG_TRADE_REPORT_ID";

    }

    /// <summary>
    /// Per-user remark keys for quote logins and price connector settings. Most come as a user key
    /// and a password key; the news user key, the quote count key and the license key stand alone,
    /// and host and port form their own pair.
    /// </summary>
    public class OBMENOUserRemark
    {
        public const string AFERTQuoteUser = "AFE_RTQUOTE_USER";
        public const string AFERTQuotePwd = "AFE_RTQUOTE_PWD";
        public const string AAStockRTQuoteUser = "AASTOCK_RTQUOTE_USER";
        public const string AAStockRTQuotePwd = "AASTOCK_RTQUOTE_PWD";
        public const string ETNetRTQuoteUser = "ETNET_RTQUOTE_USER";
        public const string ETNetRTQuotePwd = "ETNET_RTQUOTE_PWD";
        public const string FinetRTQuoteUser = "FINET_RTQUOTE_USER";
        public const string FinetRTQuotePwd = "FINET_RTQUOTE_PWD";
        public const string FinetNewsUser = "FINET_NEWS_USER";
        /// <summary>
        /// This key ends in _USR, not _USER like its neighbours, and lookups must use this exact
        /// text.
        /// </summary>
        public const string InfocastRTQuoteUser = "INFOCAST_RTQUOTE_USR";
        public const string InfocastRTQuotePwd = "INFOCAST_RTQUOTE_PWD";
        public const string MegahubRTQuoteUser = "MEGAHUB_RTQUOTE_USER";
        public const string MegahubRTQuotePwd = "MEGAHUB_RTQUOTE_PWD";
        public const string QuotePowerRTQuoteUser = "QPOWER_RTQUOTE_USER";
        public const string QuotePowerRTQuotePwd = "QPOWER_RTQUOTE_PWD";
        public const string PowerTickerRTQuoteUser = "PTICKER_RTQUOTE_USER";
        public const string PowerTickerRTQuotePwd = "PTICKER_RTQUOTE_PWD";
        public const string ProStickRTQuoteUser = "PSTICK_RTQUOTE_USER";
        public const string ProStickRTQuotePwd = "PSTICK_RTQUOTE_PWD";
        public const string SolaceRTQuoteUser = "SOLACE_USER";
        public const string SolaceRTQuotePwd = "SOLACE_PWD";
        public const string MaxQuotesPerSummary = "MAX_PQ_PER_SUMMARY";
        public const string ExPriceConnectorHost = "PRICE_CONNECT_HOST";
        public const string ExPriceConnectorPort = "PRICE_CONNECT_PORT";
        public const string DBPowerRTQuoteUser = "DBPOWER_RTQUOTE_USER";
        public const string DBPowerRTQuotePwd = "DBPOWER_RTQUOTE_PWD";
        public const string TSCIRTQuoteUser = "TSCI_RTQUOTE_USER";
        public const string TSCIRTQuotePwd = "TSCI_RTQUOTE_PWD";
        public const string HKExRTQuoteLicenseKey = "HKEX_RTQUOTE_KEY";
    }

    /// <summary>
    /// Cache category names. ClientAcc here is Cacc, not the ClientAcc text that ShortcutType and
    /// TradingLimitType use.
    /// </summary>
    public class OBMENOCacheType
    {
        public const string ClientAcc = "Cacc";
        public const string ProductSPAN = "SPAN";
        public const string CodeTable = "CodeTable";
    }

    /// <summary>
    /// Limit codes. Many come as a base and an _E partner whose text adds -E, such as LOAN and
    /// LOAN-E or PP and PP-E. Each value is written out in full, not built from its base.
    /// </summary>
    public class TradingLimit
    {
        public const string Loan = "LOAN";
        public const string Loan_E = "LOAN-E";
        public const string LoanByCcy = "LOAN-CCY";
        public const string LoanByCcyT0 = "LOAN-CCY-T0";
        public const string LoanByCcy_E = "LOAN-CCY-E";
        public const string Loan_HKD = "LOAN-HKD";
        public const string Loan_USD = "LOAN-USD";
        public const string Loan_CNY = "LOAN-CNY";
        public const string LoanToPortfolio = "LPR";
        public const string PurchasePower = "PP";
        public const string PurchasePower_E = "PP-E";
        /// <summary>
        /// SPANMargin has the same value, "SPAN", as OBMENOCacheType.ProductSPAN. The two are separate
        /// constants with no link between them.
        /// </summary>
        public const string SPANMargin = "SPAN";
        public const string SPANMargin_E = "SPAN-E";
        public const string ShortSell = "SHORTSELL";
        public const string Trade = "TRADE";
        public const string LFATTradingLimit = "LFAT-TR";
        public const string CTPLowerTradingLimit = "CTP-LTM";
        public const string CTPUpperTradingLimit = "CTP-UTM";
        public const string Derivatives = "AMT-DERIV";
        public const string InitialMargin = "INIT-MARGIN";
        public const string InitialMargin_E = "INIT-MARGIN-E";
        /// <summary>
        /// EXP_LIMIT is the one base code with an underscore, so its partner reads EXP_LIMIT-E,
        /// mixing the two separators.
        /// </summary>
        public const string ExposureLimit = "EXP_LIMIT";
        public const string ExposureLimit_E = "EXP_LIMIT-E";
        public const string HKFContract = "HKF-CONTRACT";
        public const string SameProductOSOrder = "SAME-OS";

    }

    /// <summary>
    /// MarketValue is stored as NAV, so the name and the text differ.
    /// </summary>
    public class ExposureRemark
    {
        public const string Cash = "CASH";
        public const string MarketValue = "NAV";
    }


    public class TradingLimitType
    {
        public const string All = "All";
        public const string Company = "Company";
        public const string ClientGroup = "ClientGrp";
        public const string ClientAcc = "ClientAcc";
        public const string User = "User";
        public const string Product = "Product";
        public const string ProductGrp = "ProductGrp";
        public const string AEGroup = "AEGrp";
    }

    /// <summary>
    /// Codes mix single letters with words. Approved is Y and Rejected is Rej, the two texts
    /// getCashMoveStatusName checks as literals; any other status gets its default name there.
    /// </summary>
    public class TranStatus
    {
        public const string Pending = "N";
        public const string Processing = "Processing";
        public const string Approved = "Y";
        public const string WaitingForApproval = "WA";
        public const string Waiting = "Wait";
        public const string Rejected = "Rej";
        public const string Cancelled = "Cancelled";
    }

    /// <summary>
    /// Movement types. Most deposit kinds have a withdraw twin with the same ending, with cheque
    /// and external shortened to Chq and Ext in the text.
    /// </summary>
    public class TranType
    {
        public const string DayBegin = "DAYBEGIN";
        public const string BankHold = "BankHold";
        public const string Hold = "Hold";
        public const string Deposit = "Deposit";
        public const string DepositCheque = "DepositChq";
        public const string DepositHold = "DepositHold";
        public const string DepositExternal = "DepositExt";
        public const string DepositFX = "DepositFX";
        public const string DepositOther = "DepositOther";
        /// <summary>
        /// DepositPhysical has no withdraw counterpart.
        /// </summary>
        public const string DepositPhysical = "DepositPhysical";
        public const string DepositPlacing = "DepositPlacing";
        public const string DepositTransfer = "DepositTransfer";
        public const string ExternalSellTrade = "ExternalSell";
        public const string ExternalBuyTrade = "ExternalBuy";
        public const string IPO = "IPO";
        public const string ReverseDividend = "ReverseDividend";
        public const string Withdraw = "Withdraw";
        public const string WithdrawCheque = "WithdrawChq";
        public const string WithdrawHold = "WithdrawHold";
        public const string WithdrawExternal = "WithdrawExt";
        public const string WithdrawFX = "WithdrawFX";
        public const string WithdrawOther = "WithdrawOther";
        public const string WithdrawPlacing = "WithdrawPlacing";
        public const string WithdrawTransfer = "WithdrawTransfer";
        public const string Adjust = "Adjust";
        public const string Trade = "Trade";
        public const string TradeAllocation = "TradeAlloc";
        public const string TradeCancel = "TradeCancel";
        public const string TradeCharge = "TradeChg";
        public const string OrderAllocation = "OrderAlloc";
        public const string OrderAllocAllocIDAsTranID = "OrderAllocAllocIDAsTranID";
        public const string CDOrderAllocation = "CDOrderAlloc";
    }

    public class ChannelTradingStatus
    {
        public const string Yes = "Y";
        public const string No = "N";
        public const string EnquiryOnly = "R";
    }
    /// <summary>
    /// Unlike the other holders these are static fields, not constants. They are read at run time
    /// rather than copied into callers when compiled, and any code can assign them. The empty
    /// constructor adds nothing beyond the default one.
    /// </summary>
    public class NotificationStatus
    {
        public NotificationStatus()
        {
        }
        public static string Pending = "Pending";
        public static string Success = "Success";
        public static string Fail = "Fail";
    }

    /// <summary>
    /// Each value joins an exchange code, HKEX or HKF, to a connection tag with a hyphen.
    /// </summary>
    public class SystemDealerUser
    {
        public const string HKEX_BSS = "HKEX-BSS";
        public const string HKEX_OCG = "HKEX-OCG";
        public const string HKEX_CCCG = "HKEX-CCCG";
        public const string HKF_OAPI = "HKF-OAPI";
    }

    /// <summary>
    /// OBMENOInfo puts only FUT and OPT in the FUT_OPT group. STKOPT is an option type for
    /// isOptionProductType yet falls into EQTY there, as do FX, BOND and the rest.
    /// </summary>
    public class ProductType
    {
        public const string Equity = "EQTY";
        public const string Future = "FUT";
        public const string Options = "OPT";
        public const string Others = "OTHER";
        public const string StockOptions = "STKOPT";
        public const string Forex = "FX";
        public const string Bond = "BOND";        
        public const string Trust = "TRST";
        public const string Warrant = "WRNT";
    }
    /// <summary>
    /// These two texts are what getProductTypeGroup returns, written there as literals.
    /// </summary>
    public class ProductTypeGroup
    {
        public const string Equity = "EQTY";
        public const string FutureOrOption = "FUT_OPT";
    }
    /// <summary>
    /// OBMENOInfo matches a future with an empty sub type as F, and builds option names by writing
    /// C or P straight after the strike.
    /// </summary>
    public class ProductSubType
    {
        public const string CallOption = "C";
        public const string Futures = "F";
        public const string PutOption = "P";
        public const string Spread = "S";
        public const string Straddle = "STRADDLE";
        public const string Strangle = "STRANGLE";
        public const string Underlying = "UNDERLYING";
        public const string VirtualAsset = "VA";
    }

    /// <summary>
    /// Three of these carry the same text as ExchangeCode members; the fourth has no matching
    /// exchange code.
    /// </summary>
    public class NewsDataSource
    {
        public const string HKEx = "HKEX";
        public const string HKF = "HKF";        
        public const string HKSF = "HKSF";
        public const string Finet = "FINET";
    }
    
    public class IPOLoanType
    {
        public const string Amount = "$";
        public const string Ratio = "%";
    }

    /// <summary>
    /// Names of per-account data sets, all lower case with a cacc_ prefix. The CaccRemark member
    /// shares its name with the CaccRemark class but holds a single set name, not a list of keys.
    /// </summary>
    public class TradingEngineData
    {
        public const string CaccCashPos = "cacc_cash_pos";
        public const string CaccCashPrevPos = "cacc_cash_prev_pos";
        public const string CaccRegionStat = "cacc_region_stat";
        public const string CaccRegionMaxWithdraw = "cacc_region_max_withdraw";
        public const string CaccProductAllPos = "cacc_product_all_pos";
        public const string CaccProductAllPrevPos = "cacc_product_all_prev_pos";
        public const string CaccProductEquityPos = "cacc_product_eqty_pos";
        public const string CaccProductFuturesPos = "cacc_product_future_pos";
        public const string CaccProductPosInfo = "cacc_product_pos_info";
        public const string CaccCalls = "cacc_calls";
        public const string CaccOsOrders = "cacc_os_orders";
        public const string CaccOsOrdersSummary = "cacc_os_orders_summary";
        public const string CaccOsSellByProduct = "cacc_os_sell_by_pro";
        public const string CaccOrders = "cacc_orders";
        public const string CaccErrorReqs = "cacc_err_reqs";
        public const string CaccLimits = "cacc_limits";
        public const string CaccRemark = "cacc_remark";
        public const string CaccTrades = "cacc_trades";
        public const string CaccTradesDetail = "cacc_trades_detail";
        public const string CaccWebNews = "cacc_web_news";
        public const string CaccSummary = "cacc_summary";
        public const string CaccCurrPortfAssManage = "cacc_curr_portf_ass_manage";
        public const string CaccSummaryAssManage = "cacc_summary_ass_manage";
        public const string CaccOsClOrders = "cacc_os_cl_orders";
    }

    /// <summary>
    /// M and Market are the two texts isMarketOrderType accepts on any exchange, and ByQty is the
    /// extra case isNullPrice treats as priceless.
    /// </summary>
    public class BuiltInOrderType
    {
        public const string Market = "M";
        public const string MOO = "MOO";
        public const string GlobalMarket = "Market";
        public const string MarketLimit = "ML";
        public const string StopLimit = "SL";
        public const string PriceLimit = "PL";
        public const string ByAmt = "ByAmt";
        public const string ByQty = "ByQty";
    }

    /// <summary>
    /// Shares all three texts with CashWithdrawCheckLogic, which adds no_checking.
    /// </summary>
    public class ProductWithdrawCheckLogic
    {
        public const string AvailableBalance = "avail_bal";
        public const string AvailableBalanceWithoutT0Sell = "avail_bal_without_t0_sell";
        public const string NetBalance = "net_bal";
    }
    public class CashWithdrawCheckLogic
    {
        public const string NoChecking = "no_checking";
        public const string AvailableBalance = "avail_bal";
        public const string AvailableBalanceWithoutT0Sell = "avail_bal_without_t0_sell";
        public const string NetBalance = "net_bal";
    }

    public class CashMoveRemark
    {
        public const string RedemptFund = "RedemptFund";
        public const string WithdrawAll = "WithdrawAll";
    }


    /// <summary>
    /// NetAmt is stored as amt and PrevAmt as bos_prev_amt, so the text has to be matched, not the
    /// name.
    /// </summary>
    public class IPOFundCheckLogic
    {
        public const string AvailableAmt = "avail_amt";
        public const string PurchasePower = "pp";
        public const string NetAmt = "amt";
        public const string PrevAmt = "bos_prev_amt";
        public const string NetAmtWithHKPos= "cash_and_hk_pos_amt";
        public const string PurchasePowerWithHKPos = "pp_and_hk_pos_amt";
    }

    public class FIXRequestType
    {
        public const string Acknowledge = "Acknowledge";
        public const string Accept = "Accept";
        public const string RejectCancelCR = "RejectCancelCR";
        public const string RejectUpdateCR = "RejectUpdateCR";
        public const string AcceptCancelCR = "AcceptCancelCR";
        public const string AcceptUpdateCR = "AcceptUpdateCR";
        public const string PendingSent = "PendingSent";
    } 

    /// <summary>
    /// Message type texts in snake case, several far shorter than their names: ClientPortfolioEnq
    /// is portfolio and ClientCashWithdrawReq is cash_out.
    /// </summary>
    public class OrderReceiverMessageType
    {
        public const string Login = "login";
        public const string Logout = "logout";        
        public const string OrderAction = "order_action";
        public const string AnalysisByExchange = "analysis_by_ex";
        public const string AnalysisByRegion = "analysis_by_region";
        public const string ClientPortfolioEnq = "portfolio";
        public const string ClientTodayStat = "client_today_stat";
        public const string ClientOsOrderEnq = "os_order";
        public const string OrderEnq = "order_enq";
        public const string OrderChargeEnq = "order_charge";
        public const string MultiOrderEnq = "multi_order";
        public const string TradeEnq = "trade";
        public const string FxTradeEnq = "fx_trade";
        public const string ChangeSetting = "chg_setting";
        public const string ChangePwd = "chg_pwd";
        public const string ResetPwd = "reset_pwd";
        public const string GetPwdResetControl = "get_pwd_reset_control";
        public const string GetSystemFeature = "get_sys_feature";
        public const string ClientUserCodeSearch = "client_user_code_search";
        public const string ClientAuth = "client_auth";
        public const string Client2ndAuth = "client_2nd_auth";
        public const string ClientBankAcc = "client_bank_acc";
        public const string ClientPwdCheck = "client_pwd_check";
        public const string ClientSessCheck = "client_session_check";
        public const string ClientDeviceRegister = "client_device_register";
        public const string ClientDeviceUnregister = "client_device_unregister";
        public const string IPOApplication = "ipo_add";
        public const string IPOCancel = "ipo_cancel";        
        public const string IPOEnq = "ipo_enq";
        public const string IPOMasterEnq = "ipo_master";
        public const string ClientCashDepositNotice = "cash_in";
        public const string ClientCashWithdrawReq = "cash_out";
        public const string CashInOutEnq = "cash_io";
        public const string CancelCashInOut = "cancel_cash_io";
        public const string ApproveCashInOut = "approve_cash_io";
        public const string ProductInOut = "product_in_out";
        public const string ProductInOutEnq = "product_io";
        public const string ProductInfoEnq = "product_info";
        public const string ProductPosHistEnq = "product_pos_hist";
        public const string NavHistEnq = "nav_hist";
        public const string ExchangeMasterEnq = "exchange_master";
        public const string CcyEnq = "ccy_enq";
        public const string ClientAcceptDerivative = "client_accept_derivative";
        public const string ClientOrderEnq = "client_order";
        public const string OrderAmendEnq = "order_amend_enq";
        public const string OrderTradesEnq = "order_trades_enq";
        public const string ClientInfoEnq = "client_info_enq";
        public const string ClientMaxBuySell = "client_max_bs";
        public const string BankMasterEnq = "bank_master";
        public const string TradeDateEnq = "trade_date_enq";
        public const string NotifyClient2FALoginFromOthers = "client_2nd_auth_from_others";
        public const string EDDA_BankEnq = "edda_bank_enq";
        public const string EDDA_Register = "edda_register";
        public const string EDDA_StatusEnq = "edda_status_enq";
        public const string EDDA_RegenConfirmOtp = "edda_regen_confirm_otp";
        public const string EDDA_ConfirmRegister = "edda_confirm_register";
        public const string EDDA_RegisterHistoryEnq = "edda_reg_hist_enq";
        public const string EDDI_StatusEnq = "eddi_status_enq";
        public const string GenerateOTP = "generate_otp";
        public const string VerifyOTP = "verify_otp";
        public const string Response = "response";
        public const string ProductMasterEnq = "product_master";
        public const string ExchangeHolidayEnq = "exchange_holiday";
        public const string ClientTranHistEnq = "client_tran_hist";
        public const string UpdateClientProfile = "update_client_profile";
        public const string PLUnmatchedSummary = "pl_pending";
        public const string PLUnmatchedDetail = "pl_pending_d";
        public const string PLMatchedSummary = "pl_match";
        public const string PLMatchedDetail = "pl_match_d";
        public const string PLUpdate = "pl_update";
        public const string PLReturn = "pl_return";
    }

    /// <summary>
    /// Field labels, several of them shortened from the member name: Instructions is Inst,
    /// SettleDate is SDate, and P_A is the text P/A.
    /// </summary>
    public class BloombergFIXField
    {
        public const string OrdType = "OrdType";
        public const string HandInst = "HandInst";
        public const string ExecInst = "ExecInst";
        public const string Instructions = "Inst";
        public const string TIF = "TIF";
        public const string Account = "Acc";
        public const string Stop = "Stop";
        public const string P_A = "P/A";
        public const string GTD = "GTD";
        public const string SettleDate = "SDate";
        public const string JPTradeDate = "JPTDate";
        public const string CFD = "CFD";
    }

    public class AutoFillQtyMode
    {
        public const string BestVolume = "BEST";
        public const string BestAllVolume = "BEST_ALL";
    }

    public class OBMENOInboxMessageType
    {
        public const string WebAlert = "WebAlert";
        public const string ConfirmQuoteRequest = "ConfirmQR";
    }
    public class OBMENOSystemType
    {
        public const string Internal = "I";
        public const string External = "E";
    }
    public class OBMENOOrderInfoKey
    {
        public const string ContractInfo = "contract_info";
    }
    public class OBMENOCashTranType
    {
        public const string Eddi = "EDDI";
        public const string ChequeBox = "ChequeBox";
        public const string Bos = "Bos";
    }
    /// <summary>
    /// Bos appears here and in OBMENOCashTranType with the same text.
    /// </summary>
    public class OBMENOProductTranType
    {
        public const string ISI = "ISI";
        public const string SI = "SI";
        public const string PhysicalStock = "PHY";
        public const string Bos = "Bos";
    }
}
