/*
 * Checks how one portfolio position leg takes its prices and gains from a symbol's Level 1 data,
 * once for a position held overnight and once for one bought today, and that the whole update
 * raises a single PropertyChanged.
 */
using BaseUtils.Markets;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;

namespace DalmeTix.Tests.DataClient;

public class PortfolioPositionLegTests
{
    private sealed record Trade(TimeSpan Time, double Price, int Size, byte Market, double VWAP, long Volume, byte Flags = 0, byte Condition = 0) : ITrade;
    private sealed record Limits(double Open, double High, double Low, double Close, double YearHigh, double YearLow, double PrevClose, double PreMktHigh = 0, double PreMktLow = 0) : ISymbolLimits;

    /// <summary>
    /// With 10 shares at 100, a previous close of 95 and a last price of 110, the overnight day
    /// gain is 10 x (110 - 95) = 150, while the same-day gain is 10 x (110 - 100) = 100.
    /// </summary>
    [Theory]
    [InlineData("YESOVR", 150)] // held overnight: the day's gain is against the previous close
    [InlineData("", 100)]       // bought today: the day's gain is the whole gain
    public void PositionTakesItsPnLFromTheSymbolsLevel1Data(string dayOvr, double dayUnrealized)
    {
        var leg = new PortfolioPositionLeg(new PositionNormalized
        {
            Account = "A1", TradedSymbol = "IBM", Shares = 10, PriceAvg = 100, Realized = 5, DayOvr = dayOvr, SecurityType = SecurityType.STK,
        });
        var l1 = new Level1Data("IBM", (_, _) => { }, new ExchangeProvider(), new DateTimeProvider());
        l1.ProcessLimits(new Limits(96, 111, 95, 0, 150, 80, 95));
        l1.ProcessTrade(new Trade(new TimeSpan(11, 0, 0), 110, 100, 1, 105, 1000));

        var changes = 0;
        leg.PropertyChanged += (_, _) => changes++;
        // Every derived value is set from this one Level 1 snapshot.
        leg.UpdateFromL1(l1);

        Assert.Equal(dayOvr == "YESOVR", leg.IsOvernight());
        // Unrealized is 10 x (110 - 100) = 100, gain/loss adds the realized 5 for 105, and market
        // value is 10 x 110 = 1,100.
        Assert.Equal((100m, (decimal)dayUnrealized, 105m, 1100m, 110m), (leg.Unrealized, leg.DayUnrealized, leg.GainLoss, leg.MarketValue, leg.LastPrice.Value));
        Assert.Equal(1, changes); // one notification for the whole update
    }
}
