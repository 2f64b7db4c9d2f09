/*
 * Binds an open and a closed positions pane to one fake account and checks that positions with
 * shares land in the open pane and those with none in the closed pane, moving across when the
 * count changes. The immediate scheduler applies each cache change before the next assertion runs.
 */
using System.Reactive.Concurrency;
using BaseUtils.Markets;
using caltaVan.UI.PortfolioWatch.ViewModels;
using DynamicData;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.PositionService;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;

namespace DalmeTix.Tests.PortfolioWatch;

public class PositionsPaneTests
{
    /// <summary>
    /// Only the id, symbol and share count vary; the cache keys on the id, so reusing an id
    /// replaces that position.
    /// </summary>
    private static PortfolioPosition Position(long id, string symbol, decimal shares) => new(new PositionNormalized
    {
        DBPositionId = id, Account = "ACC1", Symbol = symbol, TradedSymbol = symbol, Shares = shares, PriceAvg = 10m,
        DayOvr = "", SecurityType = SecurityType.STK,
    });

    [Fact]
    public void Open_and_closed_panes_split_the_accounts_positions_and_follow_their_changes()
    {
        using var flat = new SourceCache<IPortfolioPosition, PositionId>(p => new PositionId(p.UniquePositionId));
        // Answers only the FlatPositions getter, with a read-only view of the test's cache, and
        // null for every other member.
        var account = Fake<IPortfolioAccount>.Of((m, _) => m.Name == "get_FlatPositions" ? flat.AsObservableCache() : null);
        flat.AddOrUpdate(new[] { Position(1, "IBM", 100m), Position(2, "MSFT", 0m) });

        using var open = new PositionsPaneViewModel(PositionsPaneKind.Open, ImmediateScheduler.Instance);
        using var closed = new PositionsPaneViewModel(PositionsPaneKind.Closed, ImmediateScheduler.Instance);
        var updates = new List<object>();
        // Subscribed before Bind so the updates from the first load are captured as well as the
        // later change.
        using var _ = open.RowUpdates.Subscribe(updates.AddRange);
        open.Bind(account);
        closed.Bind(account);

        Assert.Equal(new[] { "IBM" }, open.Rows.Select(r => r.Symbol));
        Assert.Equal(new[] { "MSFT" }, closed.Rows.Select(r => r.Symbol));

        // IBM is sold out: it leaves the open pane for the closed one.
        flat.AddOrUpdate(Position(1, "IBM", 0m));
        Assert.Empty(open.Rows);
        Assert.Equal(new[] { "IBM", "MSFT" }, closed.Rows.Select(r => r.Symbol).Order());
        Assert.NotEmpty(updates);

        // Binding no account empties the pane.
        closed.Bind(null);
        Assert.Empty(closed.Rows);
    }
}
