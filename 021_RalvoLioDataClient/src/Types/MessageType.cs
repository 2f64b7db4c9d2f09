namespace RalvoLio.DataClient.Types
{

    /// <summary>
    /// Indicates the types of requests or commands the remote client or server can request
    /// </summary>
    public enum MessageType : byte
    {
        /// <summary>
        /// Stored as a byte, so every code fits in 0x00 to 0xFF.
        /// </summary>
        NM_SYSMSG = 0x00,
        NM_CONNSTATUS = 0x02,
        NM_NOP = 0x03,
        NM_EOF = 0x04,
        NM_PRODUCTS = 0x05,
        NM_INTERNAL_REQUEST = 0x06,

        /// <summary>
        /// Market data codes start at 0x11.
        /// </summary>
        NM_SYMBOL = 0x11,
        NM_CURRENT = 0x12,
        NM_LIMITS = 0x13,
        NM_OPTION = 0x15,      // obsolete, replaced by NM_OPTION2
        NM_OPTION_EXP = 0x16,      // obsolete, replaced by NM_OPTION2
        NM_OPTION2 = 0x18,
        NM_ACC_CHG_REFRESH = 0x1A,
        NM_TRADE_A = 0x21,       // TslaB:     T  [short]
        NM_TRADE_B = 0x22,       // TslaB.p:   T [short] sz [float] price [float]
                                 // TSLA.bo:   T [short] price [float]
                                 // TradeCore: T [short] time [microseconds as long] price [float] sz [float]
        NM_TRADE_C = 0x23,       // TafB:      T [short] T [abs seconds]
                                 // TafB.bo:   T [short]
                                 // TafB.p:    T [short] price [float] sz [long]
                                 // TradeCore: T [short] time [microseconds as long] price [float] volume [long]
        NM_QUOTE_A = 0x30,       // Abt:       T [short] price [float] mm [symbol] orderSize [float] bidding [float 0/1]
        NM_QUOTE_BID = 0x31,       // QuoteCore: T [short] time [ms as long] price [float] orderSize [float] mm [symbol]
        NM_QUOTE_ASK = 0x32,       // QuoteCore: T [short] time [ms as long] price [float] orderSize [float] mm [symbol]
        NM_QUOTE_B = 0x33,       // Abt:       T [short] price [float] mm [symbol] orderSize [float] bidding [float 0/1]
                                 // Abt.p:     T [short] price [symbol] mm [float] orderSize [float] bidding [float 0/1]
                                 // TafB.bo:   T [short] price [float] mm [symbol] orderSize [float] bidding [float 0/1]
                                 // QuoteCore: T [short] time [ms as long] price [float] orderSize [float] mm [symbol]
        NM_QUOTE_C = 0x34,       // TafB:      T [short] T [abs seconds]
                                 // TafB.p:    [symbol] price [float] mm [symbol] orderSize [float]
        NM_SHORT_QUOTE_REQUEST = 0x3A,
        NM_SHORT_QUOTE_RESPONSE = 0x3B,
        NM_QUOTE_M = 0x40,        // T [symbol] askSz [int] bidSz [int] 
        NM_QUOTE_E = 0x41,
        NM_MAKER_A = 0x42,
        NM_MAKER_B = 0x43,
        NM_MAKER_C = 0x44,
        NM_ECNQUOTE_A = 0x45,
        NM_ECNQUOTE_B = 0x46,
        NM_ECNQUOTE_C = 0x47,
        NM_NEWSHEAD = 0x50,      // H [long] provider [symbol] date [string] headline [string] somethin[flags?]
        NM_NEWSKEY = 0x51,
        NM_SECFILING = 0x52,     // N [long] provider [symbol] date [string] headline [string] symbol [symbol]
        NM_CHATMSG = 0x53,       // C [int] id [long] date [string] sender [symbol] branch [symbol] msg [string]
        NM_SERIES = 0x60,
        NM_TOPLIST = 0x61,      // TopList: L [int] L [int] L [int] L [double] file,group,rid,type,linkcritr3,linkcritr1,symbol,description
        NM_INTRADAY = 0x62,     // SymbolTickCommand
        NM_HISTORICAL = 0x63,    // SymbolTickCommand
        NM_CHART_SERVER_REQ = 0x65,
        NM_CHART_SERVER_BAR = 0x66,
        NM_SYMINFO = 0x71,     // NM.SYMINFO + sym's branches serving for one long (unsiged)
        NM_MPINFO = 0x72,     // NM.MPINFO + mp's branches serving for one long (unsiged)

        /// <summary>
        /// Codes from 0x80 on cover session, account and order traffic.
        /// </summary>
        NM_AUTH = 0x80,		// deprecated in favor of NM_AUTHENTICATION since 2006.
        NM_WEL = 0x81,		// WEL = 'W' refers entitled symbol id's
        /// <summary>
        /// Alias of NM_WEL; both names map to 0x81, so converting that value back to a name may
        /// yield either one.
        /// </summary>
        NM_WELCOME = 0x81,		// WEL = 'W' refers entitled symbol id's
        NM_END = 0x82,		// 2 reserved longs from 'sz'
        NM_ACC_CHG = 0x83,       // accNo
        NM_TIME = 0x84,       // all clients: long date, int time, long offset, byte server
        NM_USR = 0x85,       // 2 ints + string
        NM_ABP = 0x86, // account buying power 
        NM_ACCOUNTS = 0x87,       // list of all account or sub-accounts
        NM_POSITION = 0x88,       // position data
        NM_ORDER = 0x89,       // order data
        NM_ROUTES = 0x8A,
        NM_TEXT = 0x8B,
        NM_BUYPWR = 0x8D, //OB buy and selling power info response
        /// <summary>
        /// NM_BUYPWR and NM_BUYINGPOWER share 0x8D, just as the two update names share 0x8E.
        /// </summary>
        NM_BUYINGPOWER = 0x8D, //buy and selling power info response
        NM_BUYPWRUPD = 0x8E, //OB buy and selling power update 
        NM_BUYINGPOWERUPDATE = 0x8E, //buy and selling power update 
        NM_REQLVL1 = 0x8F,
        NM_DELLVL1 = 0x90,
        NM_REQLVL2 = 0x91,
        NM_DELLVL2 = 0x92,
        NM_REQBARS = 0x93,
        NM_REQOPTION_CHN = 0x95,
        NM_REQOPTION_EXP = 0x96,
        NM_REQHEADLINES = 0x97,
        NM_RSPHEADLINES = 0x98,
        NM_REQTOPLIST = 0x99,
        NM_REQSERVERSTAT = 0x9A,
        NM_RSPSERVERSTAT = 0x9B,
        NM_AUTH_DATASERVER = 0x9C,
        NM_MAN_CMD = 0x9D,
        NM_POSDETAILS = 0x9E,
        NM_ORDDETAILS1 = 0x9F,
        NM_ORDDETAILS2 = 0xA0,
        NM_REQ_CXLORDER = 0xA1,
        NM_REQ_NEWORDER = 0xA2,
        NM_REQRESEARCH = 0xA3,
        NM_RSPRESEARCH = 0xA4,
        NM_REQALARM = 0xA5,
        NM_RSPALARM = 0xA6,
        NM_DELALARM = 0xA7,
        NM_AUTHTOKEN = 0xA9,
        NM_ROUTEFEATURES = 0xAA,
        NM_HOSTVECTOR = 0xAB,
        NM_REQLOADBAL_MAN = 0xAC,
        NM_SYMBOLSEARCHRESULT = 0xAD,
        NM_RSPLOADBAL_MAN = 0xAE,
        NM_AUTHENTICATION = 0xAF,
        NM_LOGS = 0xB0,
        NM_PING = 0xB1,
        NM_TRADE_OHLCV = 0xB2,  // T [short] T [DateTime UTC] O [float] H [float] L [float] C [float] V [float]
        NM_COMPRESSED = 0xB3,
        NM_CHAT = 0xB4,
        NM_CHATGETUSERLIST = 0xB5,
        NM_CHATRESPUSERLIST = 0xB6,
        NM_REQSYMBOLLIST = 0xB7,
        NM_INTERNALPENDINGACTIONS = 0xB8,
        NM_REQHEADLINESEX = 0xB9,
        NM_RISK_ACCOUNT = 0xBA,
        NM_RISK_ACCOUNT_DETAILS = 0xBB,
        NM_RISK_BRANCH = 0xBC,
        NM_RISK_BRANCH_DETAILS = 0xBD,
        NM_MNG_POSITION = 0xBE,
        NM_RISK_SETTING = 0xBF,	// Risk Settings
        NM_OPTION_EX = 0xC0,
        NM_OPTION_EXP_EX = 0xC1,
        NM_REQOPTION_CHN_EX = 0xC2,
        NM_REQOPTION_EXP_EX = 0xC3,
        NM_POS_LEG = 0xC4,
        NM_ORD_LEG = 0xC5,
        NM_ALLOCACCOUNT = 0xC6,
        NM_ALLOCGROUP = 0xC7,
        NM_OBJECTMOVER = 0xC8,
        NM_SHORTINDICATOR = 0xC9,
        NM_ENTITLEDACNO = 0xCA,
        NM_BRANCHLIST = 0xCB,
        NM_COMPLEX_OPT_ORDER = 0xCD,
        NM_ORDDETAILS3 = 0xCE,
        NM_POSDETAILS3 = 0xCF,
        /// <summary>
        /// Shares 0xCF with NM_POSDETAILS3, so the message context has to tell them apart.
        /// </summary>
        NM_REQ_NEWORDER_COND = 0xCF,

        NM_SHORT_LOCATE = 0xD0,
        NM_MKT_INFO = 0xD1,
        NM_MNG_ORDER = 0xD2,
        NM_MNG_ORD_DETAILS1 = 0xD3,
        NM_MNG_ORD_DETAILS2 = 0xD4,
        NM_MNG_ORD_DETAILS3 = 0xD5,
        NM_MNG_POSITION_DETAILS = 0xD6,
        NM_MNG_POSITION_RISK = 0xD7,
        NM_MNG_POSITION_DETAILS3 = 0xD8,
        NM_INTERNAL_COMMAND = 0xD9,
        NM_RISK_ENTITY = 0xDA,
        NM_EARNING = 0xDB,
        NM_RISK_ACCOUNT_CLIENT = 0xDC,
        /// <summary>
        /// Alias of NM_RISK_ACCOUNT_CLIENT at 0xDC.
        /// </summary>
        NM_RISK_ACCOUNT_EX = 0xDC,
        NM_RISK_BRANCH_EX = 0xDD,
        NM_MNG_POSITION_EX = 0xDE,

        NM_MNG_ORDER_CLIENT = 0xDF,
        NM_RISK_MNG_TRADER = 0xE0,
        NM_RISK_MNG_ACCOUNT = 0xE1,
        NM_RISK_MNG_BRANCH = 0xE2,
        NM_RISK_MNG_FIRM = 0xE3,
        NM_RISK_MNG_LIST_ACCOUNT = 0xE4,
        NM_RISK_ACCOUNT_ACTION = 0xE5, 
        NM_RISK_MNG_GATEWAY = 0xE6,
        NM_RISK_POSITION_ACTION = 0xE7, 
        NM_RISK_ORDER_ACTION = 0xE8, 
        NM_INTERNAL_RISK_ORDER_ACTION = 0xE9, 
        NM_INTERNAL_RISK_POSITION_ACTION = 0xEA,
        NM_REQSERVERUSERSTAT = 0xEB,
        NM_SCANNER_NAME = 0xF0,
        NM_SCANNER_EVENT = 0xF1,
        NM_RISK_ACCOUNT_NEW = 0xF3,
        NM_TIMEEX = 0xFA,
        NM_CLIENTSTATS = 0xFB,
        NM_ENTITLED_ACCOUNTS = 0xFC,
        NM_BackOfficeOrder = 0xFD,
        NM_CRASHREPORT = 0xFE,
        /// <summary>
        /// NM_MSGMAX and Invalid are both 0xFF, the highest byte, so no message code can go past
        /// it.
        /// </summary>
        NM_MSGMAX = 0xFF,

        Invalid = 0xFF
    }
}
