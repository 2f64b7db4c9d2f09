/*
 * Lists application ids with fixed, non-contiguous values; zero is not a named member.
 */
namespace RalvoLio.BaseClasses.REST.SlackNotification
{
    public enum ApplicationId
    {
        LoadBalancer = 3,
        OrderServer = 5,
        ClearingService = 7,
        TradeReportingProcess = 8,
        Tickers = 9,
        CICDPipeline = 10
    }
}
