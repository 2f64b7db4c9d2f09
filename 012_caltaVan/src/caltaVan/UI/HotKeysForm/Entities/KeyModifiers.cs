/*
 * Modifier-key flags with one bit each, so Control combined with Shift equals 6.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

using System;

[Flags]
public enum KeyModifiers
{
    None = 0,
    Alt = 1,
    Control = 2,
    Shift = 4,
    Windows = 8
}
