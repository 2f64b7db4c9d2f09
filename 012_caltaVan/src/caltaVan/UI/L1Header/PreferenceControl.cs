/*
 * Keeps the Level II display preferences for a layout control, taken either from saved settings or
 * from a direct call to Apply.
 */
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using System;
using BaseUtils;

namespace caltaVan.UI.L1Header;

public class PreferenceControl : LayoutUserControl
{
    private LevelIIPreferences _levelIIPreferences = null!;

    public override bool InternalApplyPreferencesSettings(Settings settings)
    {
        try
        {
            // A missing entry, or one of another type, falls back to defaults in which located
            // shares are not hidden.
            if (settings.PreferencesSettings.Get("LevelIIDisplayPreferences") is LevelIIPreferences preferences)
            {
                _levelIIPreferences = preferences;
            }
            else
            {
                _levelIIPreferences = new LevelIIPreferences { HideLocatedShares = false };
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            // On failure the field keeps its earlier value, which is null before any successful
            // load or call to Apply.
            return false;
        }

        return true;
    }

    public void Apply(LevelIIPreferences preferences)
    {
        _levelIIPreferences = preferences;
    }
}
