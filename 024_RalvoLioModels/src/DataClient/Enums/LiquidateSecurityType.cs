using System.ComponentModel;

namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// All is the default value, zero. The portfolio names the same values LiquidateAll (or
    /// AllOpenPositions), LiquidateStockOnly and LiquidateOptionsOnly; those names follow the first
    /// ones, so ToString() and the descriptions keep the first names.
    /// </summary>
    public enum LiquidateSecurityType
    {
        [Description("Liquidate All Positions")]
        All,
        [Description("Liquidate Stocks Only")]
        StocksOnly,
        [Description("Liquidate Options Only")]
        OptionsOnly,
        LiquidateAll = All,
        AllOpenPositions = All,
        LiquidateStockOnly = StocksOnly,
        LiquidateOptionsOnly = OptionsOnly
    }
}
