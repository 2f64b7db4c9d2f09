/*
 * A snapshot of a symbol's current state: day volume and VWAP, best bid and ask with sizes and
 * exchange bytes, and the last trade; times are TimeSpan values, not DateTime.
 */
using System;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface ILiveCurrent
    {
        long Volume { get; }

        double Bid { get; }
        int BidSize { get; }
        byte BidExch { get; }

        double Ask { get; }
        int AskSize { get; }
        byte AskExch { get; }
        TimeSpan LastQuoteTime { get; }

        double VWAP { get; }

        TimeSpan LastTradeTime { get; }
        double LastTradePrice { get; }
        int LastTradeSize { get; }
        byte LastTradeExch { get; }
    }
}
