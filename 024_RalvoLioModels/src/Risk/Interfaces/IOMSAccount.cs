/*
 * Describes a risk account: identity and ownership strings, equity and profit-and-loss figures for
 * the whole period and the day, trading volume, routing and buying-power settings, three groups of
 * protective thresholds, and options cash figures. Every member is a read-write property except
 * OptionsCashValue, which has only a getter, so implementers decide how it is produced.
 */
namespace RalvoLio.Models.Risk.Interfaces
{
    public interface IOMSAccount
    {
        long AccountId { get; set; }
        string AccountName { get; set; }
        string UserName { get; set; }
        string Status { get; set; }
        string BranchName { get; set; }
        string FirmName { get; set; }
        decimal EquityPct { get; set; }
        decimal Equity { get; set; }
        decimal SodEquity { get; set; }
        decimal Exposure { get; set; }
        decimal Realized { get; set; }
        decimal Unrealized { get; set; }
        decimal TotalPNL { get; set; }
        decimal DayRealized { get; set; }
        decimal DayUnrealized { get; set; }
        decimal DayTotalPNL { get; set; }
        decimal OpenShares { get; set; }
        int ExecutedOrders { get; set; }
        decimal TradedShares { get; set; }
        decimal TradedValue { get; set; }
        int OptionLevel { get; set; }
        string RouteCs { get; set; }
        string RouteOpt { get; set; }
        decimal BpMargin { get; set; }
        decimal BpMarginOpen { get; set; }
        decimal BpOverNight { get; set; }
        int BpMultiplier { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        /// <summary>
        /// Each threshold group (AutoSell, LiquidateOnly, UserAutoSell) pairs a P&amp;L, an equity
        /// and an equity-percent level with its own enabled flag. The interface does not link the
        /// flag to its levels, so acting on the flag is left to implementers.
        /// </summary>
        decimal AutoSellPnl { get; set; }
        decimal AutoSellEquity { get; set; }
        decimal AutoSellEquityPct { get; set; }
        bool AutoSellEnabled { get; set; }
        decimal LiquidateOnlyPnl { get; set; }
        decimal LiquidateOnlyEquity { get; set; }
        decimal LiquidateOnlyEquityPct { get; set; }
        bool LiquidateOnlyEnabled { get; set; }
        decimal UserAutoSellPnl { get; set; }
        decimal UserAutoSellEquity { get; set; }
        decimal UserAutoSellEquityPct { get; set; }
        bool UserAutoSellEnabled { get; set; }
        string CsMasterAccount { get; set; }
        string OptMasterAccount { get; set; }
        decimal TotalCommissions { get; set; }
        decimal TotalLocateCosts { get; set; }
        bool UseUMC { get; set; }
        
        decimal OptionsSpreadValue { get; set; }
        decimal OptionsCashUsed { get; set; }
        /// <summary>
        /// With no setter, this value can only be read through the interface.
        /// </summary>
        decimal OptionsCashValue { get; }
    }
}
