namespace obmeno.info
{
    /// <summary>
    /// Display formats allow up to 8 decimals, which matches the 8 decimal places used for average
    /// price and cost. For example, 1234.5 in FormatQty shows as 1,234.5.
    /// </summary>
    public class OBMENOConstants
    {
        public const string FormatPrice = "0.########";
        public const string FormatQty = "#,##0.########";
        public const string FormatAmt = "#,##0.########";

        public const int DecimalPlaceAvgPrice = 8;
        public const int DecimalPlaceCost = 8;

        public const string DefaultOrderInputChannel = "DEFAULT";
        public const string DefaultBCAN = "(Default)";

        public const string PriceDepthProductIdSuffix = "@PD";
        public const string OrderDepthProductIdSuffix = "@OD";
        public const string DelayQuoteProductIdSuffix = "@DQ";
    }

    //THIS IS FOR SHARE PRICE FEED
    public class SPFunctionCode
    {
        public const string DealTicker = "SP.DealTicker";
        public const string PriceDepth = "SP.PriceDepth";
        public const string LongPriceDepth = "SP.PriceDepthLong";
        public const string OrderInput = "SP.OrderInput";
        public const string OptionMaster = "SP.OptionMaster";

        public const string ConnectStatus = "SP.ConnectionStatus";

        /// <summary>
        /// Same value as OBMENOFunctionCode.ClientPortfolioSP. Both names resolve to one function
        /// code.
        /// </summary>
        public const string ClientInfo = "SP.CaccPortfolio";

        public const string TodayChart = "SP.TodayChart";
        public const string TickChart = "SP.TickChart";
        public const string ProfessionalChart = "SP.ProfChart";
    }

    /// <summary>
    /// Function codes for screens and permissions, compared as exact strings. Changing a value
    /// breaks any stored settings that refer to the old value.
    /// </summary>
    public class OBMENOFunctionCode
    {
        public const string OrderInputAllMarket = "OBMENO.OrderInputAll";
        public const string OrderInputHKEX = "OBMENO.OrderInputHKEX";
        public const string OrderInputHKF = "OBMENO.OrderInputHKF";
        public const string OrderInputGlobal = "OBMENO.OrderInputGlobal";
        public const string OrderInputGlobalBuy = "OBMENO.OrderInputGlobalBuy";
        public const string OrderInputGlobalSell = "OBMENO.OrderInputGlobalSell";
        public const string OrderAlloc = "OBMENO.OrderAlloc";
        public const string OrderAllocAE = "OBMENO.OrderAllocAE";
        public const string OrderApproval = "OBMENO.OrderApprovalJournal";

        public const string OrderJournal = "OBMENO.AEOrderJournal";

        public const string ExecutedOrderInput = "OBMENO.ExecutedOrderInput";
        public const string BSSOddSpecialLot = "OBMENO.BSSOddSpecialLot";
        public const string BSSManualTrade = "OBMENO.BSSTrade";

        public const string OrderInputShortcut = "OBMENO.OrderInputShortcut";

        public const string OrderUpdateCancel = "OBMENO.OrderUpdateCancel";
        public const string OrderHoldRelease = "OBMENO.OrderHoldRelease";
        public const string OrderEnquiry = "OBMENO.OrderEnquiry";
        public const string OrderExecution = "OBMENO.OrderExecution";

        public const string ClientAcc = "OBMENO.SetupClientAcc";
        public const string ClientAccDeleteCalls = "OBMENO.SetupClientAccDeleteCalls";
        public const string ClientAccDeleteRec = "OBMENO.SetupClientAccDelete";
        public const string ClientAccAllowInputMultiCaccWithSameClient = "OBMENO.SetupClientAccDupClient";
        public const string ClientAccHideLimitInput = "OBMENO.SetupClientAccNoLimit";

        public const string ClientPortfolio = "OBMENO.CaccPosition";
        public const string ClientPortfolioSP = "SP.CaccPortfolio";

        public const string ClientPortfolioAddCalls = "OBMENO.CaccPositionAddCalls";
        public const string ClientPortfolioSendDoc = "OBMENO.CaccPositionSendDoc";

        public const string ClientPortfolioViewPofoHidAcc = "OBMENO.CaccPositionViewPofoHidAcc";

        public const string PriceFeedAAStock = "OBMENO.PriceFeedAAStock";

        public const string CaccShowAlertRemark = "OBMENO.CaccShowAlertRemark";

        public const string OrderJournalExportExcel = "OBMENO.OrderJournalExportExcel";

        public const string PriceQuoteSummary = "OBMENO.PriceQuoteSummary";
        public const string PriceQuoteDetail = "OBMENO.PriceQuoteDetail";
        public const string PriceQuoteDetailHKEX = "OBMENO.PriceQuoteDetailHKEX";
        public const string PriceQuoteDetailHKF = "OBMENO.PriceQuoteDetailHKF";
        public const string PriceQuoteDetailMarketDepth = "OBMENO.PriceQuoteDetailMD";

        public const string ProductConvApproveReject = "OBMENO.ProductConvAppRej";
        public const string ProductConvCancelScheduler = "OBMENO.ProductConvCanScheduler";

        public const string PreIPOSendTrade = "OBMENO.SetupPreIPOSendTrade";

        public const string CDOrderInputApproveCR = "OBMENO.OrderInputCDApproveCR";
        public const string CDOrderInputAssignTrader = "OBMENO.OrderInputCDAssignTrader";
        public const string CDOrderInputSendOrder = "OBMENO.OrderInputCDSendOrder";
        public const string CDOrderInputAllocOrder = "OBMENO.OrderInputCDAllocOrder";

        public const string CDDealerJournalAllocOrder = "OBMENO.DealerCDOrderJournalAlloc";

        public const string ClientAccountTradesAllocation = "OBMENO.CaccTradeAlloc";
        /// <summary>
        /// Uses a dot-separated suffix inside the code, unlike the others. Code that splits these
        /// values on "." must allow for it.
        /// </summary>
        public const string ClientAccountTradesAllocationApproveReject = "OBMENO.CaccTradeAlloc.ApproveReject";

        public const string ClientOrderGroupPosInput = "OBMENO.ClientOrderGroupPosInput";

        public const string TradingLimit = "OBMENO.SetupTradingLimit";
        
    }

    /// <summary>
    /// Code table type keys. They are looked up by exact value.
    /// </summary>
    public class OBMENOCodeTableType
    {
        public const string HKExBrokerNo = "HKEX_BRKNO";
        public const string UserBSSBrokerNoMapping = "USR_BRKNO";
		public const string UserOGBSSBrokerNoMapping = "USR_OG_BRKNO";
        public const string AEBSSBrokerNoMapping = "AE_BRKNO";
        public const string ClientAccPromotion = "CACC_PROMOTE";
        public const string HKExCTFOrderBrokerNo = "HKEX_CTF_BRKNO";
        public const string CaccBrokerNoMapping = "CACC_BRKNO";
        public const string CaccEmail = "CACC_EMAIL";
        public const string CaccMobile = "CACC_MOBILE";
        public const string HkBank = "HK_BANK";
    }

    public class OBMENOPasswordPolicy
    {
        public const string Trade = "TRADE";
    }


    /// <summary>
    /// Keys into the preload station cache. The lookup, cache and data dictionaries are keyed by
    /// these strings.
    /// </summary>
    public class OBMENOPreloadStationCacheKey
    {
        public const string OBMENOSetting = "obmeno_setting";
        public const string UserInfo = "user_info";
        public const string UserExchangeInfo = "user_exchange";
        public const string Product = "product";
        public const string UserClient = "user_client";
        public const string UserDesktopSetting = "user_desktop";
        public const string UserManagedAE = "user_manage_ae";
        public const string UserManagedClient = "user_manage_cacc";

        public const string ExchangeHKEX = "hkex";
        public const string ExchangeHKEX_ChannelTradingStation = "hkex_ts";
        public const string ExchangeHKEX_ChannelInternet = "hkex_i";
        public const string ExchangeHKF = "hkf";
        public const string ExchangeHKF_ChannelTradingStation = "hkf_ts";
        public const string ExchangeHKF_ChannelInternet = "hkf_i";
        public const string ExchangeHKSF = "hksf";
        public const string ExchangeHKSF_ChannelTradingStation = "hksf_ts";
        public const string ExchangeHKSF_ChannelInternet = "hksf_i";

        public const string OBMENOBaseCcy = "obmeno_base_ccy";
        public const string HKExBrokerNo = "hkex_broker_num";
        public const string AccTypeCustodian = "acc_type_c";
        public const string AccTypeMargin = "acc_type_m";
        public const string MarginScaleEmpty = "margin_scale";
        public const string AllProductGrp = "all_product_grp";

        public const string TradingGrpDetail = "trading_grp";
    }

    /// <summary>
    /// Site codes do not always match the class member names.
    /// </summary>
    public class ClientSite
    {
        public const string Branorio = "BRANORIO";
        public const string RenmeVex = "SSC";
        public const string RalvaVik = "TGM";
    }

    //# NOTIFICATION CODE

    public class NotificationCode
    {
        //EMAIL
        public const string Email_Cancelled = "E_CAN";
        public const string Email_FullyExec = "E_FEX";
        public const string Email_Rejected = "E_REJ";
        public const string Email_PartialExec = "E_PEX";
        public const string Email_AccOpen = "E_AccOpen";
        public const string Email_AccOpen_IVRS = "E_AccOpen_IVRS";
        public const string Email_AccResetPwd = "E_ResetPwd";
        public const string Email_AccChangePwd = "E_ChangePass";
        public const string Email_AccChangeTradePwd = "E_ChangeTradePass";
        public const string Email_Login = "E_Login";
        public const string Email_LoginToken = "E_LoginToken";
        public const string Email_AccResetPwd_IVRS = "E_ResetPwd_IVRS";

        public const string Email_CaccId = "E_CaccId";		//SENDS EMAIL IF HAS RESET CACC_ID
        public const string Email_UserOpen = "E_UserOpen";	//SENDS EMAIL IF RESET USER LOGIN WHEN LOCKED (RESET LOGIN)
        public const string Email_PriceAlert = "E_PrAlert";	//HAVE PRICE ALERT TO CLIENT
        public const string Email_GTCOrder = "E_GTC";		//GTC REMINDER

        public const string Email_AddOrder = "E_ADD";		//CONFIRMATION
        public const string Email_UpdateOrder = "E_Update";	//CONFIRMATION
        public const string Email_CancelOrder = "E_Cancel";	//CONFIRMATION

        public const string Email_IPOResult = "E_IPORlt";	//SENDS EMAIL IF DEALER INSERT IPO RESULTS ON SETUP ->IPO

        public const string Email_MarginCall = "E_MCall";	//SENDS EMAIL TO DEALER IF CACC HAS MARGIN CALL (POSITION->POSITION->MARGIN CALL BUTTON-> SE_MARGIN_CALL (AUTOMATIC))

        public const string Email_TodayExpiredUSOption = "E_TodayExpUSOpt";
        public const string Email_ExpiringUSOption = "E_ExpUSOpt";

        public const string Email_ApproveCashIO = "E_Cash";	//CONFIRMATION

        public const string Email_TestAccOpen = "E_TestAccOpen";
        public const string Email_VHSIAccOpen = "E_VHSIAccOpen";

        public const string Email_WebLogin = "E_WebLogin";
        public const string Email_FundAction = "E_FundAction";

        public const string Email_OAPIDisconnect = "E_OAPIDisconnect";


        //SMS

        public const string SMS_AccOpen = "SMS_AOpen";
        public const string SMS_AccOpen_IVRS = "SMS_AOpen_IVRS";
        public const string SMS_AccResetPwd = "SMS_ResetPwd";
        public const string SMS_CaccId = "SMS_CaccId";
        public const string SMS_UserOpen = "SMS_UserOpen";
        public const string SMS_LoginToken = "SMS_LoginToken";

        public const string SMS_AddOrder = "SMS_ADD";
        public const string SMS_UpdateOrder = "SMS_Update";
        public const string SMS_CancelOrder = "SMS_Cancel";

        public const string SMS_Cancelled = "SMS_CAN";
        public const string SMS_PartialExec = "SMS_PEX";
        public const string SMS_DayEndPartialExec = "SMS_DayEndPEX";
        public const string SMS_FullyExec = "SMS_FEX";
        public const string SMS_Rejected = "SMS_REJ";

        public const string SMS_IPOResult = "SMS_IPORlt";
        public const string SMS_MarginCall = "SMS_MCall";
        public const string SMS_ApproveCashIO = "SMS_Cash";

        public const string SMS_TestAccOpen = "SMS_TestAOpen";
        public const string SMS_VHSIAccOpen = "SMS_VHSIAOpen";

        public const string Mail_AccOpen = "M_AccOpen";

        /// <summary>
        /// Grouped with the SMS codes, but it uses the E_ email prefix.
        /// </summary>
        public const string Email_DayendLog = "E_DE_Log";

    }

    //// CACC_STATUS
    //| A     | Active       | Client in normal status, able to change PIN number on web and place orders.
    //| C     | Closed       | Close 戶口, cannot place orders.
    //| D     | Dormant        | no use
    //| O     | Opening    | Client is opening a An Account
    //| S     | Suspended   | Cannot login web, cannot place orders.
    //| T     | UnderTesting  | For testing purposes only

    public class CaccStatus
    {
        /// <summary>
        /// Only A allows both web login and order placing. C and S block orders, and S also blocks
        /// login.
        /// </summary>
        public const string Active = "A";		//Client in normal status, able to change PIN number on web and place orders.
        public const string Closed = "C";		//Close 戶口, cannot place orders.
        /// <summary>
        /// Defined but reserved; nothing is meant to set it yet.
        /// </summary>
        public const string Dormant = "D";		//*R Dormant --> put here for future use.
        public const string Opening = "O";		//Client is at the stage of opening a client account
        public const string Suspended = "S";		//Cannot login web, cannot place orders.
        public const string UnderTesting = "T";		//For testing purposes only 	

    }

    // CACC_TYPE
    //| C          | Cash or Custodian  | Custodian - cannot borrow funds from brokers, any shortfall need to settle by the customer
    //| GC         | Cash Group         | discrenationary portfolio managed by a broker but each client has its cash account
    //| GM         | Margin Group       | discrenationary portfolio managed by a broker but each client has its margin account
    //| H          | House              | Trading account of sales or preferred customer, Dealer can end to book trade under the acc (every company has its rules so double check with your supervisor)
    //| M          | Margin             | A client account that is more risky and can borrow money from HKEX to trade (has Margin Scale) 
    //| V          | VA                 | For control amounts of DRG transfer
    public class CaccType
    {
        /// <summary>
        /// Two-letter G codes mark discretionary group accounts. Each client in the group still has
        /// its own cash or margin account.
        /// </summary>
        public const string Margin = "M";
        public const string CashOrCustodian = "C";
        public const string DiscretionaryCashGroup = "GC";
        public const string DiscretionaryMarginGroup = "GM";
        public const string House = "H";
        public const string VA = "V";
    }

    // Cacc distributaion modes
    public class CaccDistributionMode
    {
        public const string Cash = "CASH";					//Cash
        public const string PurchasePower = "PP";			//Purchase Power
    }

    /// <summary>
    /// The member name keeps its spelling as written; references depend on it.
    /// </summary>
    public class CaccRetrictedAllowance
    {
        /// <summary>
        /// R settles in T+2 and N settles in T+0.
        /// </summary>
        public const string Restricted = "R";				//Money need to settle in T+2
        public const string NonRestricted = "N";			//HK ex money, need to settle in T+0
    }

    // IPOApp Status
    public class IPOAppStatus
    {
        public const string BOS = "BOS";
        public const string Pending = "Pending";
        public const string Processing = "Processing";
        public const string Cancelled = "Cancelled";
        public const string Rejected = "Rejected";
        public const string Applied = "Applied";
    }

    // IPOApp Role
    public class IPOAppRole
    {
        /// <summary>
        /// These are static fields, not const, so they can be changed at runtime and cannot be used
        /// in switch case labels.
        /// </summary>
        public static string Client = "Client";
        public static string AE = "AE";
        public static string Settle = "SD";
        public static string Credit = "CC";
    }

    // BatchOrder Status
    public class BatchOrderStatus
    {
        public const string Pending = "Pending";
        public const string Sent = "Sent";
        public const string Error = "Error";
    }

    public class RTQuotesService
    {
        /// <summary>
        /// Values ending in _SS are snapshot variants of the same vendor service.
        /// </summary>
        public const string AAStock = "AASTOCK";
        public const string AAStockSnapshot = "AASTOCK_SS";
        public const string AAStockUS = "AASTOCK_US";
        public const string AFE = "AFE";
        public const string AFEsmx = "AFE_SMX";
        public const string ETNet = "ETNET";
        public const string ETNetSnapshot = "ETNET_SS";
        public const string Finet = "FINET";
        public const string FinetSnapshot = "FINET_SS";
        public const string FinetStreaming = "FINET_STM";
        public const string Infocast = "INFOCAST";
        public const string InfocastSnapshot = "INFOCAST_SS";
        public const string QuotePower = "QPOWER";
        public const string QuotePowerSnapshot = "QPOWER_SS";
        public const string PowerTicker = "POWERTICKER";
        public const string ProStick = "PROSTICK";
        public const string TSCI = "TSCI";
        public const string DBPower = "DBPOWER";

        /// <summary>
        /// Other and Other_2 are generic slots for services not listed here.
        /// </summary>
        public const string Other = "OTHER";
        public const string Other_2 = "OTHER_2";
    }

    public class CaccMiscSetting
    {
        public const string TopClient = "TOP_CLIENT";
        public const string OSCall = "OS_CALL";
    }

    public class IDCountry
    {
        public const string China = "CHN";
    }

    public class IDType
    {
        public const string HKID = "HKID";
        public const string HKID_NonResident = "HKID_NPR";
        public const string Passport = "Passport";
        /// <summary>
        /// Stored values mix case and separators, such as ID_card and BR_doc, so compare them
        /// exactly.
        /// </summary>
        public const string NationalIDNo = "ID_card";
        public const string LEI = "LEI";
        public const string CompanyBR = "BR_doc";
        public const string CompanyCI = "CI";
        public const string Others = "Others";
    }

}
