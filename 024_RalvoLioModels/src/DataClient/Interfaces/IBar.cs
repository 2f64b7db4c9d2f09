using System;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// Non-mutable, read-only variant of IChartBar.
    /// </summary>
    public interface IBar
    {
        /// <summary>
        /// Bar timestamp. Prices are double and volume is unsigned.
        /// </summary>
        DateTime DateTime { get; }

        double Open { get; }

        double High { get; }

        double Low { get; }

        double Close { get; }

        uint Volume { get; }
    }
}
