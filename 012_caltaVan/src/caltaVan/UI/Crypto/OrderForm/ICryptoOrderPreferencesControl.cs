/*
 * Declares one method that takes a preferences object and returns one, possibly updated.
 */
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.Crypto.OrderForm;

public interface ICryptoOrderPreferencesControl
{
    CryptoOrderPreferences UpdatePreferences(CryptoOrderPreferences preferences);
}
