/*
 * Read-only fields of a position record: account, database ids, option expiry and strike, prices,
 * realized profit, share counts in and out, and one-character codes for account type, action, put
 * or call, security type and side. Position implements it as a settable copy.
 */
namespace RalvoLio.DataClient.Interfaces
{
    public interface IPosition
    {
        string Accnt { get; }
        char AccoutnType { get; }
        char ActionType { get; }
        string DayOvr { get; }
        uint DBAccountId { get; }
        long DBPositionId { get; }
        long DTOptExp { get; }
        double PriceAvg { get; }
        double PriceClose { get; }
        double PriceOpen { get; }
        double PriceStrike { get; }
        char PutCall { get; }
        double Realized { get; }
        char SecurityType { get; }
        long Shares { get; }
        long SharesIn { get; }
        long SharesOut { get; }
        char Side { get; }
        long Sym { get; }
        string Symbl { get; }
        string TradedSym { get; }
    }
}
