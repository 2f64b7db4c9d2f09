using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.MarketWatch
{
    /// <summary>
    /// Abstract view model for the Market Watch pricing rows.
    /// </summary>
    public abstract class AbstractPricingElement : ObservableObject
    {

    }
}
