/*
 * Ties alarm persistence to host start and stop. Starting loads the saved alarms on the dispatcher
 * thread, and stopping saves the current list on whichever thread calls StopAsync. Neither step is
 * awaited, so both methods return completed tasks.
 */
using Microsoft.Extensions.Hosting;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace caltaVan.Services.Alarms
{
    public sealed class AlarmPersistenceHostedService : IHostedService
    {
        private readonly IAlarmPersistenceService _persistenceService;
        private readonly Dispatcher _dispatcher;

        public AlarmPersistenceHostedService(IAlarmPersistenceService persistenceService, Dispatcher dispatcher)
        {
            _persistenceService = persistenceService;
            _dispatcher = dispatcher;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Loading resets the alarm list, so run it on the dispatcher thread
            // when called from another thread.
            if (_dispatcher.CheckAccess())
                _persistenceService.Load();
            else if (!_dispatcher.HasShutdownStarted)
                _dispatcher.BeginInvoke(_persistenceService.Load);
            // A queued load may still be pending when this returns. If the dispatcher has begun
            // shutting down, nothing is queued and no load happens.
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _persistenceService.Save();
            return Task.CompletedTask;
        }
    }
}
