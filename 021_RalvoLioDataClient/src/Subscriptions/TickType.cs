/*
 * Where a trade price falls relative to the bid and ask.
 */
namespace RalvoLio.DataClient.Subscriptions
{
    public enum TickType
    {
        Inside,
        AtBid,
        AtAsk,
        BelowBid,
        AboveAsk
    }
}
