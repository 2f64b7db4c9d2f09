using System.ComponentModel;

namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// FirstOrder is the default value, zero. Descriptions are the display text. The portfolio also
    /// names FirstOrder First, LastOrder Last and AllOrders All (after the first names, so these
    /// keep their display), and picks orders by side (BuyFirst ... ShortSellLast).
    /// </summary>
    public enum OrderSelectionType
    {
        [Description("First Order")]
        FirstOrder,
        [Description("Last Order")]
        LastOrder,
        [Description("All Sells")]
        AllSells,
        [Description("All Buys")]
        AllBuys,
        [Description("All Shorts")]
        AllShorts,
        [Description("All Covers")]
        AllCovers,
        [Description("All Orders")]
        AllOrders,
        BuyFirst,
        BuyLast,
        SellFirst,
        SellLast,
        ShortSellFirst,
        ShortSellLast,
        First = FirstOrder,
        Last = LastOrder,
        All = AllOrders
    }
}
