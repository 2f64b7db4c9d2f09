/*
 * Maps a notification event to the matching toast view model by the interfaces it implements. The
 * first matching case wins, so an event implementing several of them gets the earliest one listed,
 * and unmatched events get the base view model.
 */
namespace caltaVan.UI.Notifications
{
    using System;
    using RalvoLio.DataClient.Notifications;

    public class NotificationToastViewModelFactory
    {
        public NotificationToastViewModel Create(INotificationEvent notification)
        {
            ArgumentNullException.ThrowIfNull(notification);

            return notification switch
            {
                IOrderEvent order => new OrderNotificationToastViewModel(order),
                IAlarmEvent alarm => new AlarmNotificationToastViewModel(alarm),
                IMarketEvent market => new MarketNotificationToastViewModel(market),
                ILocateEvent locate => new LocateNotificationToastViewModel(locate),
                _ => new NotificationToastViewModel(notification),
            };
        }
    }
}
