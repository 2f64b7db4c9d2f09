/*
 * Checks hot key editor input before saving. At the first broken rule it returns false with a
 * message for the user; otherwise it returns true with an empty message. The rules run in a fixed
 * order: an action is chosen, the shortcut is not used by another hotkey in the package, the
 * description is not blank, then checks specific to the action on the editor state. The hotkey
 * being edited is passed in so that saving it again with its own shortcut is not reported as a
 * conflict.
 */
using System;
using System.Linq;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls
{
    public static class HotKeySetupValidator
    {
        public static bool TryValidate(
            HotKeyAction action,
            string keyboardShortcut,
            string description,
            HotKeyEditorState editorState,
            HotkeysV3 package,
            Hotkey? editingHotkey,
            out string errorMessage)
        {
            // Set up front so that the success path hands back an empty message.
            errorMessage = string.Empty;

            if (action == HotKeyAction.SelectOne)
            {
                errorMessage = "Select a hot key action.";
                return false;
            }

            if (!string.IsNullOrEmpty(keyboardShortcut))
            {
                // Only the first case-insensitive match on DisplayAs is looked at. An empty
                // shortcut skips this check, so several hotkeys may have no shortcut.
                var conflict = package.Hotkeys.FirstOrDefault(h =>
                    h.DisplayAs.Equals(keyboardShortcut, StringComparison.OrdinalIgnoreCase));
                // The identity check uses the reference, so only the same Hotkey instance as
                // editingHotkey counts as itself.
                if (conflict != null && !ReferenceEquals(conflict, editingHotkey))
                {
                    errorMessage = $"The keyboard shortcut [{keyboardShortcut}] is already used by \"{conflict.Description}\".";
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(description))
            {
                errorMessage = "Description is required.";
                return false;
            }

            switch (action)
            {
                // These actions need no checks beyond the shared ones above.
                case HotKeyAction.ToggleMarketDepths:
                case HotKeyAction.ToggleCharts:
                case HotKeyAction.SymbolLocate:
                    break;

                case HotKeyAction.AllOrdersAction:
                case HotKeyAction.SymbolOrdersAction:
                    // The restricted-key check applies only to AllOrdersAction with the global
                    // option set. SymbolOrdersAction always passes here.
                    if (action == HotKeyAction.AllOrdersAction && editorState.OrderActionGlobal)
                    {
                        // A non-empty result names the Windows function that uses the shortcut. An
                        // empty shortcut is never reported.
                        var restricted = HotKeysManager.IsRestrictedKey(keyboardShortcut);
                        if (!string.IsNullOrEmpty(restricted) && !string.IsNullOrEmpty(keyboardShortcut))
                        {
                            errorMessage = $"This hot key combination will conflict with standard Windows behavior. It is used for \"{restricted}\".";
                            return false;
                        }
                    }
                    break;

                case HotKeyAction.SetupOrSendOrder:
                    // Dollar quantities and a quantity left at "<No Change>" (its box hidden)
                    // skip both quantity checks.
                    if (editorState.QuantityType is not (QuantityType.Dollar or QuantityType.NoChange))
                    {
                        // For example, a quantity of 0 fails here. A Position quantity of 150
                        // fails the next check, while 100 passes.
                        if (editorState.Quantity <= 0)
                        {
                            errorMessage = "Quantity must be greater than zero.";
                            return false;
                        }

                        if (editorState.QuantityType == QuantityType.Position && editorState.Quantity > 100)
                        {
                            errorMessage = "Position quantity cannot exceed 100%.";
                            return false;
                        }
                    }
                    break;

                case HotKeyAction.LiquidateAll:
                case HotKeyAction.SymbolLiquidate:
                    // The same restricted-key rule as for orders, applied only to LiquidateAll
                    // with its global option set. The percent and route checks below apply to both
                    // liquidate actions.
                    if (action == HotKeyAction.LiquidateAll && editorState.LiquidateGlobal)
                    {
                        var restricted = HotKeysManager.IsRestrictedKey(keyboardShortcut);
                        if (!string.IsNullOrEmpty(restricted) && !string.IsNullOrEmpty(keyboardShortcut))
                        {
                            errorMessage = $"This hot key combination will conflict with standard Windows behavior. It is used for \"{restricted}\".";
                            return false;
                        }
                    }

                    // Accepts 1 to 100 inclusive; below 1 and above 100 are rejected.
                    if (editorState.LiquidateQtyPct > 100 || editorState.LiquidateQtyPct < 1)
                    {
                        errorMessage = "Liquidate quantity percent must be between 1 and 100.";
                        return false;
                    }

                    // The "<No Change>" placeholder counts as a missing route, so a real route
                    // must be chosen.
                    if (string.IsNullOrWhiteSpace(editorState.LiquidateRoute) ||
                        editorState.LiquidateRoute == "<No Change>")
                    {
                        errorMessage = "Liquidate route is required.";
                        return false;
                    }
                    break;

                // Any action not listed above, including values added to the enum later, is
                // rejected.
                default:
                    errorMessage = "Unsupported hot key action.";
                    return false;
            }

            return true;
        }
    }
}
