namespace caltaVan.SettingsUtilityTools;

/// <summary>Keys of the main window's saved preferences.</summary>
public enum MainPreferencesEnum
{
    MainAlarmVolume,
}
