/*
 * Exposes the current Settings and lets callers save them or save chart default settings,
 * optionally to file.
 */
using caltaVan.SettingsUtilityTools.Implementation;

namespace caltaVan.UI.CybeVio;

public interface ICybeVioPropertiesHost {
  Settings CurrentSettings { get; }
  bool SaveSettings(Settings settings);
  void SaveDefaultSettingsForCharts(Settings createFrom, bool saveToFile);
}
