using System;
using System.Collections.Generic;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Options;

/// <summary>
/// The option chain of one root as loaded for a window: its expirations and, per expiration, the
/// call and put contract of each strike. Disposing it ends the underlying's quote subscription.
/// </summary>
public interface IOptionsMetaData : IDisposable
{
    string Root { get; }

    string Underlying { get; }

    /// <summary>
    /// The underlying's latest quote; null until the first one arrives.
    /// </summary>
    ILevel1DataEx? UnderlyingLevel1 { get; }

    IReadOnlyList<DateTime> Expirations { get; }

    /// <summary>
    /// The first strike at or above the underlying's last price; without a last price the middle
    /// strike. Null when the expiration has no strikes or the price is above every strike.
    /// </summary>
    decimal? AtmStrikeFor(DateTime expiration);

    /// <summary>
    /// The call and put of each strike of the expiration, by rising strike; empty for an unknown
    /// expiration.
    /// </summary>
    IReadOnlyList<(OSISymbol Call, OSISymbol Put)> OptionSymbolsFor(DateTime expiration);
}
