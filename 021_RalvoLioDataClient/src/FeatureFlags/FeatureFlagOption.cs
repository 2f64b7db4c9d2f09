namespace RalvoLio.DataClient.FeatureFlags;

/// <summary>
/// The feature flags the client reads; a flag's key is the member's name.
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
    SessionsCalculator,
    SessionsCalculator2,
    SignalRLogging,
    SocketDelayReadDisconnect,
    SupportPercentTrailStop,
    UseAccountsAPI,
    UseSignalRInsteadOfRest,
}
