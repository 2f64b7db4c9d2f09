/*
 * Copies the background, border and foreground colors of one Infragistics appearance onto another,
 * leaving every other setting of the target as it was.
 */
using Infragistics.Win;

namespace caltaVan.Extensions;
public static class AppearanceBaseExtensions {
    public static void ApplyColorsFrom(this AppearanceBase target, AppearanceBase source) {
        target.BackColor = source.BackColor;
        target.BackColorDisabled = source.BackColor;
        target.BorderColor = source.BorderColor;
        target.ForeColor = source.ForeColor;
        target.ForeColorDisabled = source.ForeColorDisabled;
    }
}
