/*
 * Supplies the deck with a fixed, empty list of hot keys; Refresh and SetDeck leave that list
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.Ticket
{
    public class HotKeysProvider : IHotKeysProvider
    {
        public IReadOnlyCollection<IHotKey> HotKeys { get; } = new List<IHotKey>();

        public void Refresh()
        {
        }

        public void SetDeck(Guid deckId)
        {
        }
    }
}
