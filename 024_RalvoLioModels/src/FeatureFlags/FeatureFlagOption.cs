namespace RalvoLio.Models.FeatureFlags
{
    /// <summary>
    /// Feature flags the program asks for. A flag is looked up under its name, in app settings
    /// ("FeatureFlag.&lt;name&gt;"), in the flags the server returns and in the startup cache.
    /// </summary>
    public enum FeatureFlagOption
    {
        AlgoOrders,
        BreezeLandingPage,
        Crypto,
        CryptocurrencyDisclaimer,
        EnableZeroHash,
        LegacyLocatorFlow,
        LegacyOptionsUI,
        ManagerOrderRiskOverride,
        MultiLegOptions,
        MultiLegStrategyButterfly,
        MultiLegStrategyCondor,
        MultiLegStrategyCustom,
        MultiLegStrategySingle,
        MultiLegStrategyVertical,
        PairedPositionsPortfolio,
        SessionsCalculator2,
        SignalRLogging,
        SocketDelayReadDisconnect,
        SupportPercentTrailStop,
        UseAccountsAPI,
        UseSignalRInsteadOfRest,
    }
}
