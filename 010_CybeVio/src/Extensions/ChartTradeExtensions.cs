/*
 * Classifies a chart trade from its FIX fields: buy or sell side, flat position, nonzero shares,
 * and a positive leaves quantity, which marks it as a working order.
 */
using CybeVio.Data;
using RalvoLio.FixAPI.Enums;

namespace CybeVio.Extensions
{
    public static class ChartTradeExtensions
    {
        public static bool IsBuy(this ChartTrade chartTrade)
        {
            // BuyMinus counts as a buy and SellShort as a sell; any other side is neither.
            return chartTrade.Side is FixSide.Buy or FixSide.BuyMinus;
        }

        public static bool IsSell(this ChartTrade chartTrade)
        {
            return chartTrade.Side is FixSide.Sell or FixSide.SellShort;
        }

        public static bool IsFlat(this ChartTrade chartTrade)
        {
            return chartTrade.Position == 0;
        }

        public static bool HasShares(this ChartTrade chartTrade)
        {
            return chartTrade.Shares != 0;
        }

        public static bool IsOrder(this ChartTrade chartTrade)
        {
            return chartTrade.LvsQty > 0;
        }
    }
}
