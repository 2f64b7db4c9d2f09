/*
 * Base toast view model that copies the event type, text and time from a notification into
 * observable properties for binding. The title comes from the event type, and the time is shown as
 * 24-hour HH:mm:ss. Subclasses overwrite Title, Message, Icon and DetailsText after this
 * constructor runs.
 */
namespace caltaVan.UI.Notifications
{
    using System;
    using System.Windows.Media;
    using BaseUtils;
    using CommunityToolkit.Mvvm.ComponentModel;
    using caltaVan.Components;
    using RalvoLio.DataClient.Notifications;

    public partial class NotificationToastViewModel : ObservableObject
    {
        [ObservableProperty]
        private string _title;

        [ObservableProperty]
        private string _message;

        [ObservableProperty]
        private string _timeText;

        [ObservableProperty]
        private EventTypeEnum _eventType;

        [ObservableProperty]
        private ImageSource _icon;

        /// <summary>
        /// Starts empty, so templates that bind to it show nothing for events without details.
        /// </summary>
        [ObservableProperty]
        private string _detailsText = string.Empty;

        public NotificationToastViewModel(INotificationEvent notification)
        {
            ArgumentNullException.ThrowIfNull(notification);

            EventType = notification.EventType;
            Title = notification.EventType.AsString();
            Message = notification.NotificationText;
            TimeText = notification.EventTime.ToString("HH:mm:ss");
        }
    }
}
