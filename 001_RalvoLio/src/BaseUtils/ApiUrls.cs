/*
 * Gives each service's base address as a static property, looked up in appSettings by the
 * property's own name through ConfigUtils.
 */
namespace BaseUtils
{
    /// <summary>
    /// Base addresses of the program's REST services, each read from the setting of its name
    /// (empty when the setting is missing).
    /// </summary>
    public static class ApiUrls
    {
        /// <summary>
        /// Each property reads the setting again on every access. Because nameof supplies the key,
        /// renaming a property changes which setting it reads; AccountsUrl, for example, reads the
        /// setting named AccountsUrl.
        /// </summary>
        public static string AccountsUrl => ConfigUtils.GetConfigString(nameof(AccountsUrl));
        public static string CryptoStatsUrl => ConfigUtils.GetConfigString(nameof(CryptoStatsUrl));
        public static string FeatureFlagsUrl => ConfigUtils.GetConfigString(nameof(FeatureFlagsUrl));
        public static string FundamentalsUrl => ConfigUtils.GetConfigString(nameof(FundamentalsUrl));
        public static string HotStuffUrl => ConfigUtils.GetConfigString(nameof(HotStuffUrl));
        public static string LogosUrl => ConfigUtils.GetConfigString(nameof(LogosUrl));
        public static string LoginUrl => ConfigUtils.GetConfigString(nameof(LoginUrl));
        public static string NewsUrl => ConfigUtils.GetConfigString(nameof(NewsUrl));
        public static string PlatformSupportUrl => ConfigUtils.GetConfigString(nameof(PlatformSupportUrl));
        public static string ScannerServiceUrl => ConfigUtils.GetConfigString(nameof(ScannerServiceUrl));
        public static string SymbologyUrl => ConfigUtils.GetConfigString(nameof(SymbologyUrl));
        public static string WatchlistUrl => ConfigUtils.GetConfigString(nameof(WatchlistUrl));
    }
}
