using System;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    /// <summary>
    /// One row in the HotKey Deck Manager's deck list. <see cref="Guid"/> is the
    /// deck's own <see cref="HotKeyDeckData.Guid"/>.
    /// </summary>
    public sealed class HotKeyDeckListItemViewModel
    {
        /// <summary>
        /// Values are copied once; later changes to the deck do not show in this row until it is
        /// rebuilt.
        /// </summary>
        public HotKeyDeckListItemViewModel(HotKeyDeckData deck)
        {
            Guid = deck.Guid;
            Name = deck.Name;
            Description = deck.Description;
        }

        public Guid Guid { get; }
        public string Name { get; }
        public string Description { get; }
    }
}
