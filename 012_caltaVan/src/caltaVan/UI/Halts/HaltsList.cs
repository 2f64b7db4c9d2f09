using System.ComponentModel;
using System.Linq;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using caltaVan.Forms;

namespace caltaVan.UI.Halts;

/// <summary>
/// The rows the Trading Halts window lists, one per symbol: the halts the data client already holds
/// (<see cref="SubscriptionManager.AllSymbolHalts"/>), then each <see cref="SubscriptionManager.OnSymbolHalt"/>,
/// which adds the symbol's row or updates it (status, reason, time received in UTC, the count of the
/// symbol's halts the data client holds) and takes the last price, trade size and volume the data
/// client holds for the symbol. Made, it
/// asks the data server for the halts of every symbol once. Halts are taken on the given context
/// (the window's UI thread), at once when there is none.
/// </summary>
public class HaltsList : BindingList<HaltStateEntry>
{
    private readonly SubscriptionManager _subscriptionManager;
    private readonly SynchronizationContext _context;

    public HaltsList(SubscriptionManager subscriptionManager, SynchronizationContext context)
    {
        _subscriptionManager = subscriptionManager;
        _context = context;
        foreach (var halt in subscriptionManager.AllSymbolHalts.OrderBy(h => h.Key))
            Receive(halt.Value, DateTime.UtcNow);
        subscriptionManager.OnSymbolHalt += (_, halt) =>
        {
            var received = DateTime.UtcNow;
            _context.PostOrRun(() => Receive(halt, received));
        };
        // Asked after the handler is set, so that no halt of the answer is missed.
        subscriptionManager.EnableReceivingHaltsForAllSymbolsICanSubscribeTo();
    }

    private void Receive(ISymbolHalt halt, DateTime received)
    {
        var symbol = halt.Symbol.AsString;
        var entry = this.FirstOrDefault(e => e.Symbol == symbol);
        if (entry is null)
            Add(entry = new HaltStateEntry { Symbol = symbol });

        entry.Status = halt.HaltStatus.AsString;
        entry.Reason = halt.Reason.AsString;
        entry.UtcDateTime = received;
        // The symbol's halts the data client holds: a halt sent again after a re-logon (which
        // clears them) counts once.
        entry.HaltCount = _subscriptionManager.AllSymbolHalts.Values.Count(h => h.Symbol.AsString == symbol);
        if (_subscriptionManager.MarketDataProvider.GetLevel1Data(symbol, false) is { } level1)
        {
            entry.LastPrice = (decimal)level1.Last;
            entry.LastTradeSize = level1.LastSize;
            entry.CurrentKnownVolume = level1.Volume;
        }

        ResetItem(IndexOf(entry));
    }
}
