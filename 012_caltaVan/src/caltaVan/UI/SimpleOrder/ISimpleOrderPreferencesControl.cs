/*
 * Takes simple order preferences and returns updated SimpleOrderPreferences from the control.
 */
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.SimpleOrder;

public interface ISimpleOrderPreferencesControl {
  SimpleOrderPreferences UpdatePreferences(SimpleOrderPreferences preferences);
}
