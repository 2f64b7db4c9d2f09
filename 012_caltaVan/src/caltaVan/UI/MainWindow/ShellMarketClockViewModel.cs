/*
 * Keeps CurrentSession and CurrentTime refreshed from the session manager so the view can bind to
 * them. The constructor picks one of two tick sources from configuration and stores it in a single
 * disposable. Each tick calls ApplyTick, which asks the session manager for a fresh session frame,
 * and Dispose stops whichever source was started.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Threading;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core.Utils;
using Sessions;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.SessionManager;

namespace caltaVan.UI.MainWindow
{
    /// <summary>Ticks at the tail of the taskbar — session label plus wall time.</summary>
    public sealed class ShellMarketClockViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Read once per type from configuration; the defaults are a 250 ms period and the Rx path.
        /// </summary>
        private static readonly TimeSpan TickPeriod = TimeSpan.FromMilliseconds(
            ConfigUtils.GetConfigInteger("Clock.TickPeriod", 250));

        private static readonly bool IsUsingDispatcher = ConfigUtils.GetConfigBoolean("Clock.UseDispatcher", false);

        private readonly ISessionManagerService _sessionManager;
        /// <summary>
        /// Holds exactly one tick source; a second assignment would throw.
        /// </summary>
        private readonly SingleAssignmentDisposable _timeSubscription = new();

        private SessionType _currentSession;
        private DateTime _currentTime;

        public ShellMarketClockViewModel(
            ISessionManagerService sessionManagerService,
            ISchedulerProvider schedulerProvider,
            IDispatcherTimerProvider dispatcherTimerProvider)
        {
            _sessionManager = sessionManagerService ?? throw new ArgumentNullException(nameof(sessionManagerService));

            if (IsUsingDispatcher)
            {
                // Background priority puts ticks behind input and rendering in the dispatcher
                // queue.
                var dispatcherTimer = dispatcherTimerProvider.CreateDisposableTimer(
                    TickPeriod,
                    ApplyTick,
                    DispatcherPriority.Background);
                dispatcherTimer.Start();
                _timeSubscription.Disposable = dispatcherTimer;
            }
            else
            {
                // Sample emits at most once per period, and only if the stream produced a value in
                // that period, so a silent stream gives no ticks. The sampled value is ignored
                // because ApplyTick recomputes the frame on the UI thread.
                _timeSubscription.Disposable = sessionManagerService.SessionTimeDataObservable
                    .Sample(TickPeriod)
                    .ObserveOn(schedulerProvider.UIThreadScheduler)
                    .Subscribe(_ => ApplyTick());
            }
        }

        public SessionType CurrentSession
        {
            get => _currentSession;
            private set => SetProperty(ref _currentSession, value);
        }

        public DateTime CurrentTime
        {
            get => _currentTime;
            private set => SetProperty(ref _currentTime, value);
        }

        /// <summary>
        /// SetProperty raises change notifications only when a value actually changes.
        /// </summary>
        private void ApplyTick()
        {
            var frame = _sessionManager.CalculateSessionTime();
            CurrentSession = frame.CurrentSession;
            CurrentTime = frame.CurrentTime;
        }

        public void Dispose()
        {
            _timeSubscription.Dispose();
        }
    }
}
