/*
 * Warns when saved hotkeys point at routes that are no longer offered. CheckRoutes reads each
 * hotkey's Route value from HotKeysManager.HotKeysV3 and looks it up case-insensitively in the
 * route list it is given. The first mismatch stops the scan, and one warning is logged through
 * Logging.LogWarn. If HotKeysV3 is null, nothing is checked.
 */
using BaseUtils;
using caltaVan.Extenders;
using caltaVan.UI.HotKeysForm.Entities;
using System.Collections.Generic;
using System.Linq;


namespace caltaVan.UI.HotKeysForm
{
    public static class HotKeyHelper
    {
        public static void CheckRoutes(IReadOnlyList<string> routes)
        {
            if (HotKeysManager.HotKeysV3 != null)
            {
                var hotKeyRoutes = HotKeysManager.HotKeysV3.Hotkeys.Select(h => h.GetString(UI.HotKeysForm.Entities.HotkeyValueName.Route));
                bool hasAnyDiscrepancy = false;
                foreach (string hotKeyRoute in hotKeyRoutes)
                {
                    // Empty routes and the "Select" route (any case) are never matched against the
                    // list, so they cannot raise the warning.
                    if (!hotKeyRoute.IsEmpty())
                    {
                        if (!hotKeyRoute.EqualsIgnoreCase("Select"))
                        {
                            bool isFound = routes.Any(r => r.EqualsIgnoreCase(hotKeyRoute));
                            // One unmatched route is enough, so the loop stops there and the
                            // warning is logged at most once per call.
                            if (!isFound) { hasAnyDiscrepancy = true; break; }
                        }
                    }
                }
                if (hasAnyDiscrepancy) { ShowRouteWarning_MessageBox(); }
            }
        }

        static void ShowRouteWarning_MessageBox()
        {
            string message = "Some of the HotKey routes you configured no longer are available. Please check your HotKey route settings and adjust.";
            // Only logs the warning with this text; no dialog is opened here.
            Logging.LogWarn("ShowRouteWarning_MessageBox", "HotKey Route Mismatch", message);
        }




    }
}
