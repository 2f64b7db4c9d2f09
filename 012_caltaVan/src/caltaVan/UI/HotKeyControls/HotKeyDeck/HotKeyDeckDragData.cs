/*
 * Carries a deck drag: Format names the data slot, SourceKind is required, and the button and
 * source cell are optional.
 */
namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    public sealed class HotKeyDeckDragData
    {
        public const string Format = nameof(HotKeyDeckDragData);

        public required HotKeyDeckDragSourceKind SourceKind { get; init; }

        public HotKeyDeckButtonViewModel? CatalogButton { get; init; }

        public HotKeyDeckCellViewModel? SourceCell { get; init; }
    }
}
