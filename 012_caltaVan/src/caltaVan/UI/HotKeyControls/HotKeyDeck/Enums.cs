/*
 * Edit modes for a hotkey deck entry, and whether a drag starts from the catalog or from the deck.
 */
namespace caltaVan.UI.HotKeyControls.HotKeyDeck;

public enum HotKeyDeckEditMode
{
    New,
    Edit,
    Copy
}

public enum HotKeyDeckDragSourceKind
{
    Catalog,
    Deck
}
