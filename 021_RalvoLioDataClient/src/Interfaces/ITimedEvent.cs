/*
 * Anything that carries a Time value held as a TimeSpan.
 */
using System;

namespace RalvoLio.DataClient.Interfaces
{
    public interface ITimedEvent
    {
        TimeSpan Time { get; }
    }
}
