/*
 * Tracks the connection phase of the market data service by keeping the latest phase message and
 * exposing it both as a current value and as a stream.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.DataServices.MarketData;

public partial class MarketDataService
{
    /// <summary>
    /// Starts at Idle, and a new subscriber receives the current phase at once.
    /// </summary>
    private readonly BehaviorSubject<ConnectionPhase> _connectionPhase = new(ConnectionPhase.Idle);

    /// <summary>
    /// Phases reach the service as dispatched ConnectionPhase messages; the last one is kept.
    /// </summary>
    public MarketDataService(QuotesProtocol quotesProtocol)
    {
        _quotesProtocol = quotesProtocol;
        MessageStreamFor<ConnectionPhase>().Subscribe(_connectionPhase.OnNext);
    }

    public ConnectionPhase ConnectionPhase => _connectionPhase.Value;

    public IObservable<ConnectionPhase> ConnectionPhaseObservable => _connectionPhase.AsObservable();

    public IObservable<ISystemMessage> SysMessageObservable => MessageStreamFor<ISystemMessage>();

    /// <summary>
    /// Hands out the quotes protocol itself under its subscription-client interface.
    /// </summary>
    public ISubscriptionClient StandardQuotes => _quotesProtocol;
}
