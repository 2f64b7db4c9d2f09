/*
 * Two risk action kinds, numbered 0 and 1 by default declaration order.
 */
namespace MktDataProtocol.LegacyQuotesProtocol
{
    public enum RiskActionType
    {
        CloseOutPercent,
        BringToEquityLevel
    }
}
