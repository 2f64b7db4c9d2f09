/*
 * Liquidation scope; each value's Description attribute holds its label text.
 */
using System.ComponentModel;

namespace caltaVan.UI.HotKeysForm.Entities
{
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
