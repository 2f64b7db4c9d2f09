/*
 * How events are drawn on the chart: not at all, as dots, or as icons.
 */
namespace caltaVan.UI.MicrostructureFeed;

public enum ChartEventDisplay
{
    None,

    Dots,

    Icons
}
