using System.Reflection;
using caltaVan.UI.ConditionalOrders.ViewModels;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.NewsFeed;

// The conditional order's prices as sent: market-style legs carry the last price, a range leg its
// high as price and low as stop, other legs what was entered. (The pricing rules are internal to
// the library, so the test reaches them by name.)
public class ConditionalOrderPricingTests
{
    private static (decimal Price, decimal StopPrice, decimal Quantity) Prepare(FixOrderType type, decimal? price, decimal? stop, decimal? low, decimal? high, decimal quantity) =>
        ((decimal, decimal, decimal))typeof(ConditionalOrderAction).Assembly
            .GetType("caltaVan.UI.ConditionalOrders.Utils.ConditionalOrderPricing")!
            .GetMethod("Prepare", BindingFlags.Public | BindingFlags.Static)!
            .Invoke(null, [type, 10.25m, price, stop, low, high, quantity])!;

    [Fact]
    public void MarketStyleLegsTakeTheLastPriceAndARangeItsBounds()
    {
        Assert.Equal((10.25m, 9m, 100m), Prepare(FixOrderType.Stop, 12m, 9m, null, null, 100));
        Assert.Equal((10.25m, 0m, 100m), Prepare(FixOrderType.Market, null, null, null, null, 100));
        Assert.Equal((10.5m, 9.5m, 100m), Prepare(FixOrderType.Range, 12m, 11m, 9.5m, 10.5m, 100));
        Assert.Equal((12m, 11m, 100m), Prepare(FixOrderType.StopLimit, 12m, 11m, null, null, 100));
        Assert.Equal((12m, 0m, 0m), Prepare(FixOrderType.Market, 12m, null, null, null, 0));   // no quantity: sent as entered
    }
}
