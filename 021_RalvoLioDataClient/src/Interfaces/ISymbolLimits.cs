/*
 * Read-only price levels for one symbol: the day's open, high, low and close, yearly extremes,
 * previous close and pre-market extremes.
 */
namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface ISymbolLimits
    {
        double Open { get; }
        double High { get; }
        double Low { get; }
        double Close { get; }
        double YearHigh { get; }
        double YearLow { get; }
        double PrevClose { get; }
        double PreMktHigh { get; }
        double PreMktLow { get; }
    }
}
