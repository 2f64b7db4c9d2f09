/*
 * Read-only trading status and buying-power figures for an account; Account implements it and
 * returns its AccountId as Accno.
 */
namespace RalvoLio.DataClient.Interfaces
{
    public interface IAccountInfo
    {
        string Accno { get; }
        byte TrdStat { get; }
        uint BpMultiplier { get; }
        byte OptTrading { get; }
        double BpMargin { get; }
        double BpEquity { get; }
        double Realized { get; }
        double BOvernight { get; }
    }
}
