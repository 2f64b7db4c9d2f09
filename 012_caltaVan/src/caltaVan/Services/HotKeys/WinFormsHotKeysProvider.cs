using caltaVan.UI.Ticket;
using caltaVan.UI.HotKeysForm.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace caltaVan.Services.HotKeys
{
    /// <summary>
    /// WinForms implementation of IHotKeysProvider.
    /// Loads hotkeys from the hotkey deck configuration.
    /// </summary>
    public class WinFormsHotKeysProvider : IHotKeysProvider
    {
        private Guid _deckId;
        private List<IHotKey> _hotKeys;

        /// <summary>
        /// Creates a provider for the specified deck ID.
        /// </summary>
        /// <param name="deckId">The deck GUID to load hotkeys from.</param>
        public WinFormsHotKeysProvider(Guid deckId)
        {
            _deckId = deckId;
            _hotKeys = LoadHotKeysFromDeck();
        }

        /// <summary>
        /// Gets the list of hotkeys in this deck.
        /// </summary>
        public IReadOnlyCollection<IHotKey> HotKeys => _hotKeys.AsReadOnly();

        /// <summary>
        /// Reloads hotkeys from the current deck configuration.
        /// </summary>
        public void Refresh()
        {
            // Replaces the list reference; a collection returned earlier by HotKeys still wraps
            // the old list.
            _hotKeys = LoadHotKeysFromDeck();
        }

        /// <summary>
        /// Changes the active deck and reloads hotkeys.
        /// </summary>
        /// <param name="deckId">The new deck GUID.</param>
        public void SetDeck(Guid deckId)
        {
            _deckId = deckId;
            Refresh();
        }

        /// <summary>
        /// Builds the list fresh each call; when no hotkey data is loaded, or neither the requested
        /// deck nor the Guid.Empty deck exists, the result is empty rather than null.
        /// </summary>
        private List<IHotKey> LoadHotKeysFromDeck()
        {
            var result = new List<IHotKey>();
            var hotkeysV3 = HotKeysManager.HotKeysV3;
            if (hotkeysV3 == null)
                return result;

            // Get the specific deck or fall back to default
            var deck = hotkeysV3.HotKeyDecks.FirstOrDefault(d => d.Guid == _deckId);
            if (deck == null)
                deck = hotkeysV3.HotKeyDecks.FirstOrDefault(d => d.Guid == Guid.Empty);

            if (deck == null)
                return result;

            // Slot order is kept. Slots whose hotkey id has no match in Hotkeys are dropped
            // silently, so the count can be lower than the deck's slot count.
            foreach (var slot in deck.HotKeys)
            {
                var hotkey = hotkeysV3.Hotkeys.FirstOrDefault(h => h.Id == slot.HotKeyGuid);
                if (hotkey != null)
                {
                    // Column and row come from the slot, not the hotkey, so the same hotkey placed
                    // in two slots yields two adapters.
                    result.Add(new HotKeyAdapter(hotkey, null, slot.PanelCoordinates.Column, slot.PanelCoordinates.Row));
                }
            }

            return result;
        }
    }
}
