/*
 * Price sources for hotkeys; NoChange is 0 and every named source is negative, from UserLoaded at
 * -1 down to Low at -7.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

using System.ComponentModel;

public enum PriceType
{
    [Description("<No Change>")]
    NoChange = 0,

    [Description("User Loaded")]
    UserLoaded = -1,

    Bid = -2,
    Ask = -3,
    Last = -4,
    AvgPx = -5,
    High = -6,
    Low = -7
}
