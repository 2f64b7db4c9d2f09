/*
 * Hotkey action categories with explicit values; Unknown, 0, is the default for an unset field.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

public enum ActionTypeEnum_V2
{
    Unknown = 0,
    Navigation = 1,
    Level_II = 2,
    QuantityMultiplier = 3
}
