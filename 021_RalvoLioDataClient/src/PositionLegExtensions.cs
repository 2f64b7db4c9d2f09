using System;
using System.Linq;
using BaseUtils.Positions;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace RalvoLio.DataClient
{
    /// <summary>
    /// Overnight marking of positions and the share count a multi-leg position's leg stands for.
    /// A position held from an earlier day carries "YESOVR" in DayOvr.
    /// </summary>
    public static class PositionLegExtensions
    {
        public const string Overnight = "YESOVR";

        public static bool IsOvernight(this IPortfolioPositionLeg position) => position?.DayOvr == Overnight;

        public static void SetOvernight(this IPortfolioPositionLeg position) => position.DayOvr = Overnight;

        /// <summary>
        /// The leg's shares as a quantity of the whole multi-leg position: divided by the leg's
        /// signed ratio in the definition (matched by traded symbol), so every leg of one position
        /// gives the same quantity (a long spread's short leg, -2 at -1, gives 2).
        /// A position without a definition or a matching leg keeps its shares.
        /// </summary>
        public static decimal ToParentPositionQty(this IPositionNormalized position)
        {
            var leg = position.MlegDefinition?.Legs?.FirstOrDefault(l => l.Symbol == position.TradedSymbol);
            var ratio = leg?.LegQty ?? 0;
            return ratio == 0 ? position.Shares : position.Shares / ratio;
        }
    }
}

namespace RalvoLio.DataClient
{
    using RalvoLio.Models.DataClient.Interfaces;

    public static class BaseOrderExtensions
    {
        /// <summary>The limit price the order works at: its limit price (0 for a market order).</summary>
        public static decimal EffectiveLimitPrice(this IBaseOrder order) => order.PriceLMT;
    }
}
