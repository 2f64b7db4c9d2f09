/*
 * Exposes a SettingsManager and gathers Settings from child objects for a given LayoutVersion.
 */
namespace caltaVan.SettingsUtilityTools.Abstract;

using System.Collections.Generic;

using caltaVan.SettingsUtilityTools.Implementation;

public interface ISettingsManagerActions
{
    SettingsManager SettingsManager { get; }
    List<Settings> GetSettingsListFromChildren(LayoutVersion layoutVersion);
}
