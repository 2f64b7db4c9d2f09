/*
 * Declares numeric codes for applications, environments and log message kinds. Most members set
 * their number explicitly, so declaration order does not decide it; a member without one takes the
 * previous member's value plus one.
 */
namespace RalvoLio.Logging {
    public enum AppId {
        /// <summary>
        /// Zero is the default for an uninitialized AppId.
        /// </summary>
        Unknown = 0,

        DataServer = 32,
        BackofficeServer = 33,
        RiskServer = 34,
        OrderServer = 100,

        TTLegacyTicker = 20,
        TTLegacyDataServer = 21,

        MulticastFeed = 25,

        LoadBalancer = 30,
        ChartCache = 31,

        TradeReportingUtilities = 101,

        ApiLogin = 120,
        /// <summary>
        /// Counts up from ApiLogin: ApiAccounts is 121, through ApiCharts at 125.
        /// </summary>
        ApiAccounts,
        ApiFeatureFlags,
        ApiHotStuff,
        ApiLocates,
        ApiCharts,

        TZLogHandlerLiveTest = 8,

        Scheduler = 9,

        Locator = 12,

        RestIdentity = 50,
        /// <summary>
        /// RestSvcController is 51.
        /// </summary>
        RestSvcController,

        ApiService = 13,

        InternalApiPerfLogs = 60,
        /// <summary>
        /// InternalApiIpLocation through InternalApiIdentityCheck take 61 to 64.
        /// </summary>
        InternalApiIpLocation,
        InternalApiSlackNotification,
        InternalApiLocatesMgmt,
        InternalApiIdentityCheck,

        Admin = 200,

        ProdIntl = 1,
        ProdUS = 2,
        ProdOH = 3,

        DevIntl = 4,
        DevUS = 5,
        DevOH = 6,

        Demos = 7
    }

    public enum LogEnvironment {
        Dev,
        UAT,
        QA,
        /// <summary>
        /// Dev, UAT and QA take 0, 1 and 2; Prod jumps to 5.
        /// </summary>
        Prod = 5
    }

    public enum LogMessageType {
        Unknown = 0,
        Log = 1,
        Stats = 2
    }
}
