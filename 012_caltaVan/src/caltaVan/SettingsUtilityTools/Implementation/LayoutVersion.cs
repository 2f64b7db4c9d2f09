namespace caltaVan.SettingsUtilityTools.Implementation;

/// <summary>Version of the layout format the windows' settings are gathered for.</summary>
public enum LayoutVersion
{
    Current,
}
