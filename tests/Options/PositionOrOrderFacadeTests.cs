/*
 * Checks how LegFacade reads order legs and the leg order StrategyLegsComparer gives for each
 * strategy.
 */
using BaseUtils.Markets;
using caltaVan.Option;
using caltaVan.UI.OptionsMontage;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.Options;

public class PositionOrOrderFacadeTests
{
    /// <summary>
    /// PutCall is left None, so put/call, strike and expiry can only come from the OSI traded
    /// symbol.
    /// </summary>
    private static PortfolioOrderLeg Leg(string osi, FixSide side, decimal qty) => new()
    {
        Symbol = "XYZ",
        TradedSymbol = osi,
        SecurityType = SecurityType.Option,
        OrderSide = side,
        Shares = qty,
        PutCall = FixPutCall.None,
    };

    [Fact]
    public void An_order_leg_takes_side_strike_and_expiry_from_its_OSI_symbol()
    {
        var bought = new LegFacade(Leg("XYZ   270115P00095000", FixSide.Buy, 3));

        Assert.Equal(3m, bought.Qty);
        // From "XYZ   270115P00095000", P gives Put, 00095000 gives strike 95, and 270115 gives 15
        // January 2027.
        Assert.Equal((FixPutCall.Put, 95m, new DateTime(2027, 1, 15)), (bought.PutCall, bought.PriceStrike, bought.Expiration));

        var notOsi = new LegFacade(Leg("XYZ", FixSide.Buy, 1));
        // A traded symbol that isn't OSI leaves put/call None and the strike and expiry null.
        Assert.Equal((FixPutCall.None, (decimal?)null, (DateTime?)null), (notOsi.PutCall, notOsi.PriceStrike, notOsi.Expiration));
    }

    [Fact]
    public void A_bull_put_spread_orders_its_puts_by_falling_strike_and_an_iron_butterfly_by_rising_strike()
    {
        var legs = new[]
        {
            new LegFacade(Leg("XYZ   270115P00090000", FixSide.Buy, 1)),
            new LegFacade(Leg("XYZ   270115P00100000", FixSide.Sell, 1)),
            new LegFacade(Leg("XYZ   270115P00095000", FixSide.Buy, 1)),
        };

        // The same three puts, listed 90, 100, 95, come out descending for a bull put spread and
        // ascending for an iron butterfly.
        Assert.Equal([100m, 95m, 90m], legs.Order(new StrategyLegsComparer(Strategy.BullPutSpread)).Select(l => l.PriceStrike!.Value));
        Assert.Equal([90m, 95m, 100m], legs.Order(new StrategyLegsComparer(Strategy.IronButterfly)).Select(l => l.PriceStrike!.Value));
    }
}
