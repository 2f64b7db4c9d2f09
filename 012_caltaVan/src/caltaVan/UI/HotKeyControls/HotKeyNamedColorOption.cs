/*
 * Pairs a display name with a color hex string; ToString returns only the name.
 */
namespace caltaVan.UI.HotKeyControls
{
    public sealed class HotKeyNamedColorOption
    {
        public HotKeyNamedColorOption(string name, string colorHex)
        {
            Name = name;
            ColorHex = colorHex;
        }

        public string Name { get; }

        public string ColorHex { get; }

        public override string ToString() => Name;
    }
}
