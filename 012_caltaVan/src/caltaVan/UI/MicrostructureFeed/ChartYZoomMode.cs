/*
 * Vertical zoom choices for the chart: bid/ask, bid/ask with events, or free zoom.
 */
namespace caltaVan.UI.MicrostructureFeed;

public enum ChartYZoomMode
{
    BidAsk,

    BidAskEvents,

    FreeZoom
}
