using System.ComponentModel;

namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// FirstOrder is the default value, zero. Descriptions are the display text.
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
        AllOrders
    }
}
