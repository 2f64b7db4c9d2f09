using caltaVan.UI.OptionMontage;

namespace caltaVan.UI.OptionsMontage;

/// <summary>The profit analysis' padlock icons; blank, as no icon images ship.</summary>
public sealed class PadlockIconsProvider : AsyncIconsProviderBase
{
    protected override void LoadIcons(OptionSvgProvider svgProvider)
    {
    }
}
