/*
 * Keeps a clock display's current session, current time and countdown text up to date on a
 * periodic tick. A static config flag picks between a dispatcher timer, which calls ApplyTick
 * itself, and a thread-pool Timer, whose callback queues ApplyTick onto the dispatcher. Whichever
 * timer is created is stored once in a single-assignment disposable, so Dispose stops that timer.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core.Utils;
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Windows.Threading;
using RalvoLio.DataClient.SessionManager;

namespace caltaVan.UI.Clock;

public partial class ClockViewModel : ObservableObject, IDisposable
{
    private static readonly bool UseDispatcherTimer = BaseUtils.ConfigUtils.GetConfigBoolean("Clock.UseDispatcherTimer", true);
    /// <summary>
    /// Tick period in milliseconds, read from config with a default of 100, used by both kinds of
    /// timer.
    /// </summary>
    private static readonly TimeSpan TickPeriod = TimeSpan.FromMilliseconds(BaseUtils.ConfigUtils.GetConfigInteger("Clock.TickPeriod", 100));

    public SessionManagerService SessionManagerService { get; }

    private readonly Timer? _timer;

    private readonly IDisposableDispatcherTimer? _dispatcherTimer;

    private readonly SingleAssignmentDisposable _timerDisposable = new SingleAssignmentDisposable();

    // Fields with source generator
    [ObservableProperty]
    private Sessions.SessionType _currentSession;

    [ObservableProperty]
    private DateTime _currentTime;

    [ObservableProperty]
    private string _timeToNextSession = string.Empty;

    // Constructors ------------------------------------------------------------
    public ClockViewModel(SessionManagerService sessionManagerService, IDispatcherTimerProvider dispatcherTimerProvider)
    {
        this.SessionManagerService = sessionManagerService;

        if (UseDispatcherTimer)
        {
            _dispatcherTimer = dispatcherTimerProvider.CreateDisposableTimer(TickPeriod, ApplyTick, DispatcherPriority.Background);
            _dispatcherTimer.Start();

            _timerDisposable.Disposable = _dispatcherTimer;
        }
        else
        {
            // A zero due time fires the first tick at once, and later ticks follow every
            // TickPeriod on pool threads.
            _timer = new Timer(OnTimerPoolTick, null, TimeSpan.Zero, TickPeriod);
            _timerDisposable.Disposable = _timer;
        }
    }

    private void OnTimerPoolTick(object? _)
    {
        // Setting the observable properties raises change notifications, so the update is queued
        // onto the dispatcher instead of running on the pool thread.
        DispatcherWrapper.Instance.BeginInvoke(DispatcherPriority.Normal, ApplyTick, "OnTimerPoolTick", 53);
    }

    private void ApplyTick()
    {
        var sessionTimeData = SessionManagerService.CalculateSessionTime();

        CurrentSession = sessionTimeData.CurrentSession;
        CurrentTime = sessionTimeData.CurrentTime;

        var remaining = sessionTimeData.TimeToNextSession;

        // The h field holds only the hours part and is not padded, so 1 day 2:05:09 formats as
        // "2:05:09", and days are added separately below.
        var timeToNextSession = remaining.ToString(@"h\:mm\:ss");

        if (remaining.Days > 0)
        {
            // For example, 2 days 3:00:00 becomes "2 days + 3:00:00".
            string day = remaining.Days == 1 ? "day" : "days";
            TimeToNextSession = $"{remaining.Days} {day} + {timeToNextSession}";
        }
        else
        {
            TimeToNextSession = timeToNextSession;
        }
    }

    // Dispose -----------------------------------------------------------------
    public void Dispose() => _timerDisposable.Dispose();
}
