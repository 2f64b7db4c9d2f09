/*
 * Quantity modes; NoChange is 0 and the rest count up implicitly, so Shares is 1 and
 * LocateAvailable is 5.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

using System.ComponentModel;

public enum QuantityType
{
    [Description("<No Change>")]
    NoChange = 0,
    Shares,
    Position,

    [Description("Buying Power")]
    BuyPower,
    Dollar,

    [Description("Locate Available")]
    LocateAvailable
}
