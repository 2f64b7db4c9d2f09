/*
 * Chooses which orders an action picks: the first, the last, all of one side, or all of them. Each
 * Description attribute holds the label.
 */
using System.ComponentModel;

namespace caltaVan.UI.HotKeysForm.Entities
{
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
