using System.Windows.Controls;

namespace caltaVan.Controls;

/// <summary>
/// The slider of a value the profit analysis varies (the price range, the days to expiration, the
/// implied volatility).
/// </summary>
public class SemanticSlider : Slider
{
}
