/*
 * Subscribes the UI layer to the notification stream when the host starts and forwards each
 * notification event to a toast service. It does this only when the process is not a back office
 * instance and either the host config flag or the classic preference enables toasts. StartAsync
 * resolves the notification service and a SynchronizationContext from the container, and every
 * event is marshalled onto that context before Show runs, so the UI service is called there.
 * StopAsync and Dispose release the subscription, and the UI service itself is resolved on the
 * first event.
 */
namespace caltaVan.UI.Notifications
{
    using System;
    using System.Reactive.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BaseUtils;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;
    using RalvoLio.DataClient.Infrastructure;
    using RalvoLio.DataClient.Notifications;

    public sealed class NotificationToastHostedService : IHostedService, IDisposable
    {
        private readonly IServiceProvider _services;
        private readonly IApplicationInfoProvider _applicationInfoProvider;
        private readonly INotificationPreferencesProvider _preferences;
        /// <summary>
        /// Null until StartAsync subscribes, and set back to null by StopAsync.
        /// </summary>
        private IDisposable _subscription;
        private INotificationUIService _notificationUIService;

        public NotificationToastHostedService(
            IServiceProvider services,
            IApplicationInfoProvider applicationInfoProvider,
            INotificationPreferencesProvider preferences)
        {
            _services = services ?? throw new ArgumentNullException(nameof(services));
            _applicationInfoProvider = applicationInfoProvider ?? throw new ArgumentNullException(nameof(applicationInfoProvider));
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // When disabled nothing is subscribed, so StopAsync and Dispose later find a null
            // subscription and do nothing.
            if (!IsEnabled())
                return Task.CompletedTask;

            var notificationService = _services.GetRequiredService<INotificationService>();
            var synchronizationContext = _services.GetRequiredService<SynchronizationContext>();
            // Drops any earlier subscription so that a repeated start does not deliver each event
            // twice.
            _subscription?.Dispose();
            _subscription = notificationService.NotificationsObservable
                .ObserveOn(synchronizationContext)
                .Subscribe(Show);

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _subscription?.Dispose();
            _subscription = null;
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        private bool IsEnabled()
        {
            if (_applicationInfoProvider.IsBackOffice)
                return false;

            // When the config value is false, the ShowInClassic preference alone decides.
            return ConfigUtils.GetConfigBoolean("IsWpfHost", false) || _preferences.ShowInClassic;
        }

        private void Show(INotificationEvent notification)
        {
            // Resolved on the first event rather than at start, so the container builds the UI
            // service only once a toast is actually shown.
            _notificationUIService ??= _services.GetRequiredService<INotificationUIService>();
            _notificationUIService.Show(notification);
        }
    }
}
