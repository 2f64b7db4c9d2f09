using System.ComponentModel;

namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// All is the default value, zero.
    /// </summary>
    public enum LiquidateSecurityType
    {
        [Description("Liquidate All Positions")]
        All,
        [Description("Liquidate Stocks Only")]
        StocksOnly,
        [Description("Liquidate Options Only")]
        OptionsOnly
    }
}
