/*
 * Maps between hot-key settings and their display labels: a parser turns an order-selection label
 * into its OrderSelectionType, and a shared list pairs each HotkeyType with the label shown for
 * it.
 */
using System;
using System.Collections.Generic;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.HotKeys
{
    public static class HotKeyEnums
    {
        /// <summary>
        /// Matching is exact and case-sensitive. Both "All Order" and "All Orders" give AllOrders.
        /// Any other text, including null (no case matches it), falls through to LastOrder rather
        /// than throwing.
        /// </summary>
        public static OrderSelectionType OrderSelectionFromDisplayName(string orderSelectionType)
        {
            switch (orderSelectionType)
            {
                case "First Order":
                    return OrderSelectionType.FirstOrder;
                case "Last Order":
                    return OrderSelectionType.LastOrder;
                case "All Sells":
                    return OrderSelectionType.AllSells;
                case "All Buys":
                    return OrderSelectionType.AllBuys;
                case "All Shorts":
                    return OrderSelectionType.AllShorts;
                case "All Covers":
                    return OrderSelectionType.AllCovers;
                case "All Order":
                case "All Orders":
                    return OrderSelectionType.AllOrders;
            }
            return OrderSelectionType.LastOrder;
        }
        /// <summary>
        /// A public, mutable static list, so callers share the same instance and any change to it
        /// is seen by every user.
        /// </summary>
        public static List<Tuple<HotkeyType, string>> HotkeyTypes = new List<Tuple<HotkeyType, string>>()
        {
            new Tuple<HotkeyType,string>(HotkeyType.OSSystemWide, "System Wide"),
            new Tuple<HotkeyType,string>(HotkeyType.Application, "DalmeTix"),
            new Tuple<HotkeyType,string>(HotkeyType.Window, "Window")

        };
    }
}
