/*
 * Infragistics panel whose instances draw without operating-system themes.
 */
using Infragistics.Win.Misc;

namespace caltaVan.UI.HotKeysForm
{
    public class ThemedScrollPanel : UltraPanel
    {
        public ThemedScrollPanel()
            : base()
        {
            // Explicit False overrides any inherited Default setting.
            this.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        }
    }
}
