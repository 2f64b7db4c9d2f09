/*
 * A trade as a timed event, adding price, size, market and flag bytes, condition, VWAP and volume.
 */
using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface ITrade : ITimedEvent
    {
        double Price { get; }
        int Size { get; }
        byte Market { get; }
        byte Flags { get; }
        byte Condition { get; }
        double VWAP { get; }
        long Volume { get; }
    }
}
