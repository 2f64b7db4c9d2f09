using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.DataServices.MarketData;

/// <summary>
/// The market-data connection as the windows see it: its phase, its system messages and the
/// quotes client itself.
/// </summary>
public interface IMarketDataService : IDataService
{
    ConnectionPhase ConnectionPhase { get; }

    /// <summary>
    /// Emits the current phase at once, then each change.
    /// </summary>
    IObservable<ConnectionPhase> ConnectionPhaseObservable { get; }

    IObservable<ISystemMessage> SysMessageObservable { get; }

    ISubscriptionClient StandardQuotes { get; }
}
