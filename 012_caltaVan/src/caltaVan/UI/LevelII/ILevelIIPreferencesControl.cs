namespace caltaVan.UI.LevelII;

using caltaVan.SettingsUtilityTools;

/*
	Generic interface for updating L2 preferences
*/
public interface ILevelIIPreferencesControl
{
    /// <summary>
    /// Returns the preferences after this control's changes are applied.
    /// </summary>
    LevelIIPreferences UpdatePreferences(LevelIIPreferences preferences);
}
