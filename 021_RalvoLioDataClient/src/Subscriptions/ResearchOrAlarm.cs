using System;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// A copy of a research or alarm hit from the feed (new high, new low, ...), stamped with the time
/// it was handed on; the message object itself is reused by the protocol parser.
/// </summary>
public class ResearchOrAlarm : IRspResearchOrAlarm
{
    public ResearchOrAlarm(IRspResearchOrAlarm message)
    {
        Symbol = message.Symbol;
        Type = message.Type;
        Price = message.Price;
        NetChg = message.NetChg;
        PercNetCh = message.PercNetCh;
        Volume = message.Volume;
    }

    public string Symbol { get; }
    public int Type { get; }
    public double Price { get; }
    public double NetChg { get; }
    public double PercNetCh { get; }
    public long Volume { get; }
    public DateTime Time { get; set; }
}
