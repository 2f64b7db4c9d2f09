/*
 * Checks that an aggregated trade adds up the filled quantity of several orders on one symbol and
 * side, prices them at the fill-weighted average, and lets a later update for an order id replace
 * that order's share.
 */
using BaseUtils.Markets;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace DalmeTix.Tests.DataClient;

public class AggregatedTradeTests
{
    private static Order Fill(string id, decimal quantity, decimal open, decimal cancelled, decimal priceAvg) => new()
    {
        UserOrdId = id,
        Symbol = "MSFT",
        Side = FixSide.Buy,
        SecurityType = SecurityType.EQ,
        Quantity = quantity,
        LvsQty = open,
        Cancelled = cancelled,
        PriceAvg = priceAvg,
    };

    [Fact]
    public void Fills_of_several_orders_add_up_at_their_weighted_average_and_an_update_replaces_its_order()
    {
        var trade = new AggregatedTrade(Fill("A", 100, 0, 0, 10m));
        // Filled is 100 − 30 open − 20 cancelled = 50. With A's 100 at 10, the average is (1000 +
        // 650) / 150 = 11.
        trade.UpdateFromOrder(Fill("B", 100, 30, 20, 13m));      // 50 filled

        Assert.Equal(150m, trade.Shares);
        Assert.Equal(11m, trade.Price);

        trade.UpdateFromOrder(Fill("A", 200, 0, 0, 10.5m));      // A now 200 filled

        Assert.Equal(250m, trade.Shares);
        // 200 at 10.5 plus 50 at 13 is (2100 + 650) / 250 = 11.
        Assert.Equal(11m, trade.Price);
        Assert.Equal(AggregatedTrade.GenerateKey("MSFT", FixSide.Buy, SecurityType.EQ), trade.Key);
    }
}
