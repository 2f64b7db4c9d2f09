/*
 * Risk settings for one account: a status, a maximum order size, two threshold groups
 * (liquidate-only and auto-sell) and two route strings. Each group holds a profit-and-loss limit,
 * an equity amount, an equity percent and an on/off flag.
 */
namespace RalvoLio.Models.Risk
{
    /// <summary>
    /// Has no parameterless constructor, so any code that builds instances must supply all thirteen
    /// values.
    /// </summary>
    public class RiskSettingsCopia
    {
        /// <summary>
        /// The parameter order puts each enabled flag before its thresholds, while the properties
        /// declare the flag last; callers must match the parameters by position, not by the
        /// property layout.
        /// </summary>
        public RiskSettingsCopia(string account, string status, int maxOrderSize, bool liquidateOnlyEnabled, decimal liquidateOnlyPnl, decimal liquidateOnlyEquity, decimal liquidateOnlyEquityPct, bool autoSellEnabled, decimal autoSellPnl, decimal autoSellEquity, decimal autoSellEquityPct, string routeCS, string routeOPT)
        {
            Account = account;
            Status = status;
            MaxOrderSize = maxOrderSize;
            LiquidateOnlyEnabled = liquidateOnlyEnabled;
            LiquidateOnlyPNL = liquidateOnlyPnl;
            LiquidateOnlyEquity = liquidateOnlyEquity;
            LiquidateOnlyEquityPct = liquidateOnlyEquityPct;
            AutoSellEnabled = autoSellEnabled;
            AutoSellPnl = autoSellPnl;
            AutoSellEquity = autoSellEquity;
            AutoSellEquityPct = autoSellEquityPct;
            RouteCS = routeCS;
            RouteOPT = routeOPT;
        }


        public string Account { get; set; }
        public string Status { get; set; }
        public int MaxOrderSize { get; set; }

        /// <summary>
        /// Threshold values are kept even when LiquidateOnlyEnabled is false.
        /// </summary>
        public decimal LiquidateOnlyPNL { get; set; }
        public decimal LiquidateOnlyEquity { get; set; }
        public decimal LiquidateOnlyEquityPct { get; set; }
        public bool LiquidateOnlyEnabled { get; set; }

        public decimal AutoSellPnl { get; set; }
        public decimal AutoSellEquity { get; set; }
        public decimal AutoSellEquityPct { get; set; }
        public bool AutoSellEnabled { get; set; }

        /// <summary>
        /// Route strings are stored exactly as passed, and null is allowed.
        /// </summary>
        public string RouteCS { get; set; }
        public string RouteOPT { get; set; }
    }
}
