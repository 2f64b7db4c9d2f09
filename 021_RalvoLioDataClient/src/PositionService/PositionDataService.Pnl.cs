using BaseUtils.Markets;
using DynamicData;
using BaseUtils.Positions;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.PositionService;

public partial class PositionDataService
{
    /// <summary>
    /// A new flat position gets its profit-and-loss entry, under the position's database id, and
    /// joins the flat and aggregated views at once, quoted for its P&amp;L, as the initial load adds it.
    /// </summary>
    private void AddPnlForPosition(IPosition position)
    {
        _pnlCache.AddOrUpdate(new PnLHolder(new PositionId(position.DBPositionId.ToString())));
        _flatPositions.AddOrUpdate(new PortfolioPosition(new PositionNormalized(position)));
        AggregateAndSubscribeAsNeeded(position);
    }
}

public static class PositionSymbolExtensions
{
    /// <summary>
    /// The symbol a position is aggregated and quoted under: an option's traded symbol, else its
    /// symbol (as TradedSym is set for the portfolio view).
    /// </summary>
    public static string ActualSymbol(this IPosition position)
        => position.SecurityType == SecurityType.OPT ? position.TradedSymbol : position.Symbol;

    public static string ActualSymbol(this IPortfolioPositionLeg position) => position.TradedSym;
}
