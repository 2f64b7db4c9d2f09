/*
 * Deletes a hot key by id from a HotkeysV3 package: from its main list and from each deck's
 * references.
 */
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls
{
    /// <summary>Keeps <see cref="HotkeysV3"/> lists and deck references in sync.</summary>
    internal static class HotKeyPackageMutator
    {
        public static void RemoveHotKey(HotkeysV3 package, System.Guid hotKeyId)
        {
            package.Hotkeys ??= new System.Collections.Generic.List<Hotkey>();
            package.Hotkeys.RemoveAll(h => h.Id == hotKeyId);

            // A null deck list is treated as empty, and null lists are replaced with empty ones,
            // so the package may change even when no id matches.
            foreach (var deck in package.HotKeyDecks ?? new System.Collections.Generic.List<HotKeyDeckData>())
            {
                deck.HotKeys ??= new System.Collections.Generic.List<HotKeyDeckData.HotKey>();
                deck.HotKeys.RemoveAll(h => h.HotKeyGuid == hotKeyId);
            }
        }
    }
}
