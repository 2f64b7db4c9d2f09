/*
 * Order sides numbered 1 to 4, with NoChange at 0 labeled as no change.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

using System.ComponentModel;

public enum SidesType
{
    [Description("<No Change>")]
    NoChange = 0,
    Buy = 1,
    Sell = 2,

    [Description("Sell Short")]
    SellShort = 3,
    Cover = 4
}
