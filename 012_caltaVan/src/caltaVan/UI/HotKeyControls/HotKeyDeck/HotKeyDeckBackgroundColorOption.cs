namespace caltaVan.UI.HotKeyControls.HotKeyDeck;

/// <summary>One background colour offered for a hot key deck: its name and its "#RRGGBB" value.</summary>
public sealed record HotKeyDeckBackgroundColorOption(string DisplayName, string ColorHex)
{
    public override string ToString() => DisplayName;
}
