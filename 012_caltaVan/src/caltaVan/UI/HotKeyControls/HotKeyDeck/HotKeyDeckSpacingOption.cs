/*
 * Wraps a pixel spacing value for display; Label and ToString both render it as, for example, 8px.
 */
namespace caltaVan.UI.HotKeyControls.HotKeyDeck;

public sealed class HotKeyDeckSpacingOption
{
    public HotKeyDeckSpacingOption(int pixels)
    {
        Pixels = pixels;
    }

    public int Pixels { get; }

    public string Label => $"{Pixels}px";

    public override string ToString() => Label;
}
