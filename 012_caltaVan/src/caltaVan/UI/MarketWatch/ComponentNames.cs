namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Component names the market watch declares itself under; the same name the component
/// registrations list it by.
/// </summary>
public static class ComponentNames
{
    public const string MarketWatch = "MarketWatch";
}
