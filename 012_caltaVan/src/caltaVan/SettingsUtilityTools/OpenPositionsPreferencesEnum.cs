namespace caltaVan.SettingsUtilityTools;

/// <summary>
/// Keys of the legacy open positions pane's saved preferences; a key is the member's name.
/// </summary>
public enum OpenPositionsPreferencesEnum
{
    OPShowAggregated,
}
