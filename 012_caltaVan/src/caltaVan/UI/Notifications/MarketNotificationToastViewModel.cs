/*
 * Turns a market event into a toast row. It records the open or closed kind, loads the clock icon
 * and titles the row "Market Open" or "Market Closed".
 */
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Components;
using RalvoLio.DataClient.Notifications;

namespace caltaVan.UI.Notifications
{
    /// <summary>
    /// Toast row for market open/close events.
    /// </summary>
    public partial class MarketNotificationToastViewModel : NotificationToastViewModel
    {
        [ObservableProperty]
        private MarketEventKindEnum _marketEventKind;

        public MarketNotificationToastViewModel(IMarketEvent notification)
            : base(notification)
        {
            MarketEventKind = notification.MarketEventKind;
            Icon = ComponentImages.LoadImageSource("Light.Clock");

            // Event kinds other than Open and Closed leave Title as the base constructor set it.
            if (notification.MarketEventKind == MarketEventKindEnum.Open)
            {
                Title = "Market Open";
            }
            else if (notification.MarketEventKind == MarketEventKindEnum.Closed)
            {
                Title = "Market Closed";
            }
        }
    }
}
