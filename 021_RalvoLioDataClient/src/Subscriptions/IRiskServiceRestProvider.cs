using BaseUtils.RestHelpers;

namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Exposes two separate REST option sets, one for query calls and one for other risk server
    /// calls; pick the one that matches the request kind.
    /// </summary>
    public interface IRiskServiceRestProvider
    {
        /// <summary>
        /// REST options for risk server queries.
        /// </summary>
        RestOptions RiskServerRestOptionsQuery { get; }
        /// <summary>
        /// REST options for the risk server.
        /// </summary>
        RestOptions RiskServerRestOptions { get; }
    }
}
