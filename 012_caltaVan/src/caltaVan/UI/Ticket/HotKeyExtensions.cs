using BaseUtils.Markets;
using caltaVan.UI.HotKeysForm.Entities;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.Ticket;

/// <summary>
/// What the ticket reads from a hot key: the prices its price sources name, the side it sends and
/// the message shown when it is applied.
/// </summary>
public static class HotKeyExtensions
{
    /// <summary>
    /// The price a price source names from the symbol's level 1 data, or the average position
    /// price for AvgPx; 0 for NoChange, UserLoaded or while no level 1 data is loaded.
    /// </summary>
    public static decimal GetRelativePrice(PriceType priceType, ILevel1DataEx l1Data, double? averagePrice)
    {
        if (priceType == PriceType.AvgPx)
        {
            return (decimal)averagePrice.GetValueOrDefault();
        }

        if (l1Data is not IPriceData prices)
        {
            return 0m;
        }

        return priceType switch
        {
            PriceType.Bid => (decimal)prices.Bid,
            PriceType.Ask => (decimal)prices.Ask,
            PriceType.Last => (decimal)prices.Last,
            PriceType.High => (decimal)prices.High,
            PriceType.Low => (decimal)prices.Low,
            _ => 0m
        };
    }

    /// <summary>
    /// The price a share is reckoned at when a quantity is given in money: the ticket's price for
    /// an order that carries a limit, otherwise the side's market price (the ask for a buy or a
    /// cover, the bid for a sale), and the last price while that side is not quoted.
    /// </summary>
    public static double CalculateQuantityPrice(FixOrderType orderType, string side, double targetPrice, ILevel1DataEx l1Data)
    {
        bool carriesLimit = orderType is FixOrderType.Limit or FixOrderType.StopLimit or FixOrderType.LimitOnClose
                                      or FixOrderType.LimitOnOpen or FixOrderType.Pegged;
        if (carriesLimit && targetPrice > 0)
        {
            return targetPrice;
        }

        if (l1Data is not IPriceData prices)
        {
            return targetPrice;
        }

        var fixSide = SideHelpers.GetStringToFixSide(side);
        double price = fixSide is FixSide.Buy or FixSide.BuyToCover ? prices.Ask : prices.Bid;
        return price > 0 ? price : prices.Last;
    }

    /// <summary>
    /// The snack bar text shown when a hot key has set up the ticket.
    /// </summary>
    public static string HotKeyAppliedMsg(this IHotKey hotKey) => $"HotKey Applied: {hotKey.Label}";

    /// <summary>
    /// The side the hot key sends, from its stored side ("Buy", "Sell", "SellShort", "Cover").
    /// </summary>
    public static FixSide ToFixSideFromHotKeyResult(this IHotKeyExecutionResult result) => SideHelpers.GetStringToFixSide(result.Side);
}
