/*
 * Read-only description of a tradable symbol: its ticker, numeric code, exchange, country,
 * currency, industry codes, flag bytes and short-restriction byte.
 */
namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface ISymbol
    {
        string SymbolTicker { get; }
        uint SymbolCode { get; }
        string Exchange { get; }
        string Description { get; }
        string Country { get; }
        string Currency { get; }
        uint Timebase { get; }
        byte Flags { get; }
        byte ExchangeId { get; }
        string NaicsCode { get; }
        uint SicCode { get; }
        byte IsShortRestricted { get; }
    }
}
