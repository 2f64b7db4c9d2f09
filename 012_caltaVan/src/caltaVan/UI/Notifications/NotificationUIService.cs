/*
 * Displays notification events as DevExpress custom toasts. The constructor configures one shared
 * NotificationService with the template selector and with the duration, position and screen
 * preferences read at that moment. Show turns each event into a view model, sets a host style
 * sized for it, and then creates and shows the toast.
 */
namespace caltaVan.UI.Notifications
{
    using System;
    using DevExpress.Mvvm.UI;
    using RalvoLio.DataClient.Notifications;

    public sealed class NotificationUIService : INotificationUIService
    {
        private readonly NotificationService _notificationService = new NotificationService();
        private readonly NotificationToastViewModelFactory _viewModelFactory;
        private readonly NotificationToastTemplateSelector _templateSelector;

        public NotificationUIService(
            INotificationPreferencesProvider preferences,
            NotificationToastViewModelFactory viewModelFactory,
            NotificationToastTemplateSelector templateSelector)
        {
            ArgumentNullException.ThrowIfNull(preferences);

            _viewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
            _templateSelector = templateSelector ?? throw new ArgumentNullException(nameof(templateSelector));

            _notificationService.CustomNotificationTemplateSelector = _templateSelector;
            _notificationService.CustomNotificationDuration = preferences.CustomNotificationDuration;
            _notificationService.CustomNotificationPosition = preferences.CustomNotificationPosition;
            _notificationService.CustomNotificationScreen = preferences.CustomNotificationScreen;
            // Keeps toasts on the custom template path rather than native Windows notifications.
            _notificationService.UseWin8NotificationsIfAvailable = false;
        }

        public void Show(INotificationEvent notification)
        {
            var viewModel = _viewModelFactory.Create(notification);
            // The style lives on the shared service, so it must be set before
            // CreateCustomNotification in order to apply the height measured for this view model.
            _notificationService.CustomNotificationStyle = _templateSelector.CreateHostStyle(viewModel);
            var toast = _notificationService.CreateCustomNotification(viewModel);
            // The show task is not awaited, so Show returns without waiting for the toast.
            _ = toast.ShowAsync();
        }
    }
}
