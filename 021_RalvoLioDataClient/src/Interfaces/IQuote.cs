/*
 * A quote event that extends ITimedEvent: bid and ask with their sizes and exchange bytes, plus
 * condition and flag bytes.
 */
using System;

using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IQuote : ITimedEvent
    {
        double Bid { get; }
        int BidSize { get; }
        byte BidExch { get; }
        double Ask { get; }
        int AskSize { get; }
        byte AskExch { get; }
        byte Condition { get; }
        byte Flags { get; }
    }
}
