using caltaVan.UI.OptionMontage;

namespace caltaVan.UI.OptionsMontage;

/// <summary>The profit analysis' ribbon icons; blank, as no icon images ship.</summary>
public sealed class RibbonIconsProvider : AsyncIconsProviderBase
{
    protected override void LoadIcons(OptionSvgProvider svgProvider)
    {
    }
}
