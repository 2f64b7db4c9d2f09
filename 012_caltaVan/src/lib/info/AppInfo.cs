namespace lib.info
{
    /// <summary>
    /// The settings of this running application that the service proxies read on every call: how
    /// remote payloads are packed, and the session they carry.
    /// </summary>
    public static class AppInfo
    {
        public static bool isRemotingDataCompressed;
        public static bool isRemotingDataEncrypted;
        public static bool isCallingPlainTextNameRemoteCall;
        public static bool isFastSerialization;

        /// <summary>The AES key of encrypted remote data (16, 24 or 32 bytes), set from the settings.</summary>
        public static byte[] remotingDataKey;

        /// <summary>The signed-in session, sent first in every remote call.</summary>
        public static lib.security.SecuritySession CurrentSecuritySession;

        /// <summary>Prints a report; set by the program's report printer.</summary>
        public static Action<ReportParam> reportPrinter;

        public static void printReport(ReportParam a_param)
        {
            var printer = reportPrinter ?? throw new InvalidOperationException("No report printer is set.");
            printer(a_param);
        }

        /// <summary>The host of the remote services; the price servers fall back to it.</summary>
        public static string HostRemoting = string.Empty;
    }

    /// <summary>Names under which the core server services are registered.</summary>
    public static class ServiceNames
    {
        public const string DB_ENGINE = "DBEngine";
        public const string SECURITY = "Security";
        public const string SEQ_GENERATOR = "SeqGenerator";
    }
}
