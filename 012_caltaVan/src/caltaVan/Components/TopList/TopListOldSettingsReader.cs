/*
 * Takes older saved settings and the top list view model. It returns false both when settings is
 * null and after reading the preference key count.
 */
using caltaVan.SettingsUtilityTools.Implementation;

namespace caltaVan.Components.TopList
{
    public static class TopListOldSettingsReader
    {
        public static bool Load(Settings? settings, TopListViewModel viewModel)
        {
            bool allSucceed = false;
            if(settings is null)
	            return allSucceed;

            var preferences = settings.PreferencesSettings;
            int keyCount = preferences?.Keys.Count ?? 0;

            return allSucceed;
        }
    }
}
