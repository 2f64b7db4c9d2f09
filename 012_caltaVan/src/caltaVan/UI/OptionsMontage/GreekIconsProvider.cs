using caltaVan.UI.OptionMontage;

namespace caltaVan.UI.OptionsMontage;

/// <summary>The profit analysis' greek icons; blank, as no icon images ship.</summary>
public sealed class GreekIconsProvider : AsyncIconsProviderBase
{
    protected override void LoadIcons(OptionSvgProvider svgProvider)
    {
    }
}
