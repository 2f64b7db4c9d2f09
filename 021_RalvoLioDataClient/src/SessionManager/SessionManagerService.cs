/*
 * Polls on a timer thread every PollingInterval milliseconds and publishes the market session for
 * the shared server time through one BehaviorSubject. A value is published only when the
 * connection drops or the whole second changes; CalculateSessionTime also publishes when the
 * second is unchanged. Connection state, last time, session type and the cached day boundaries are
 * read and written under one lock. The timer thread and outside callers both go through that lock.
 * When no calculator is obtained, no timer runs and every call returns SessionTimeData.Default.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Timers;
using BaseUtils;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;
using Sessions;
using SessionsForDate = caltaVan.SessionManager.SessionsForDate;

namespace RalvoLio.DataClient.SessionManager
{
    using Logging = BaseUtils.Logging;

    /// <summary>
    /// Polls the data server's time of the subscription manager and publishes which market session
    /// is on (pre-market, regular, post-market, after hours) and when the next one starts. The
    /// boundaries come from the NYSE session calculator, worked out once per date. With playSounds
    /// the market open and close sounds are raised through the subscription manager.
    /// </summary>
    public class SessionManagerService : ISessionManagerService, IDisposable
    {
        /// <summary>
        /// In milliseconds; it sets both the timer's period and the sampling period of the
        /// throttled stream.
        /// </summary>
        private const int PollingInterval = 100;

        private readonly SubscriptionManager _subscriptionManager;
        private readonly bool _playSounds;
        /// <summary>
        /// Null when no calculator was obtained, so nothing polls.
        /// </summary>
        private readonly System.Timers.Timer? _timer;
        /// <summary>
        /// Starts at Default, so a subscriber gets a value at once, before the first poll.
        /// </summary>
        private readonly BehaviorSubject<SessionTimeData> _sessionTimeData = new(SessionTimeData.Default);
        private readonly object _lock = new();

        private SessionsForDate? _sessionInfo;
        private DateTime _currentTime = DateTime.MinValue;
        /// <summary>
        /// Null before the first poll, so that poll always counts as a change of connection state.
        /// </summary>
        private bool? _isConnected;
        /// <summary>
        /// Null until a session is first worked out, so no sound plays for the session found at
        /// start.
        /// </summary>
        private SessionType? _currentSessionType;

        public SessionManagerService(SubscriptionManager subscriptionManager, bool playSounds)
        {
            _subscriptionManager = subscriptionManager;
            _playSounds = playSounds;
            try
            {
                // If this throws, Calculator stays null and no timer is created.
                Calculator = SessionCalculator.GetCalculator(
                    DefaultMarketSessionsManager.DefaultSessionsManager, "NYSE", "*", Period.Everyday, 1, 0);
                if (Calculator != null)
                {
                    Calculator.SessionsVisible = Int32.MaxValue;
                    // With AutoReset off, OnTimer restarts the timer itself, so a new run starts
                    // only after the previous one ends and runs never overlap.
                    _timer = new System.Timers.Timer(PollingInterval) { AutoReset = false };
                    _timer.Elapsed += OnTimer;
                    _timer.Start();
                }
                else
                {
                    Logging.Log("Error", nameof(SessionManagerService), "GetCalculator returned NULL", true);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }

            // Sample emits the latest value at most once per period, and only if a new value came
            // in during it.
            ThrottledSessionTimeObservable = _sessionTimeData.Sample(TimeSpan.FromMilliseconds(PollingInterval));
        }

        private ISessionCalculator? Calculator { get; }

        public IObservable<SessionTimeData> SessionTimeDataObservable => _sessionTimeData.AsObservable();

        public IObservable<SessionTimeData> ThrottledSessionTimeObservable { get; }

        public SessionTimeData CalculateSessionTime() => CalculateSessionTimeInternal(true);

        public void Dispose()
        {
            _timer?.Dispose();
            _sessionTimeData.OnCompleted();
        }

        private void OnTimer(object? sender, ElapsedEventArgs e)
        {
            try
            {
                CalculateSessionTimeInternal();
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
            // Restarting after the catch keeps polling going when a calculation throws.
            _timer?.Start();
        }

        private SessionTimeData CalculateSessionTimeInternal(bool force = false)
        {
            if (Calculator == null) return SessionTimeData.Default;

            SessionTimeData? ret = null;
            var notifyListeners = false;
            // The timer thread and callers of CalculateSessionTime can run this at the same time.
            lock (_lock)
            {
                var newIsConnected = _subscriptionManager.Connected;
                if (_isConnected != newIsConnected)
                {
                    _isConnected = newIsConnected;
                    // Clearing the time makes the first server time after reconnecting publish,
                    // even within the same second. On a drop, ret stays null, so listeners receive
                    // Default.
                    if (!newIsConnected)
                    {
                        _currentTime = DateTime.MinValue;
                        notifyListeners = true;
                    }
                }

                // Always has a value here, because the first call sets it.
                if (_isConnected.Value)
                {
                    var serverTime = BaseSubscriptionManager.ServerTime;
                    if (serverTime != DateTime.MinValue)
                    {
                        // Truncated to whole seconds, so updates come once a second rather than
                        // every tick.
                        serverTime = serverTime.AddTicks(-(serverTime.Ticks % TimeSpan.TicksPerSecond));
                        if (force || _currentTime == DateTime.MinValue || serverTime != _currentTime)
                        {
                            _currentTime = serverTime;
                            ret = GenerateSessionTimeData();

                            if (_playSounds && _currentSessionType.HasValue)
                            {
                                // A sound plays only on two transitions between consecutive
                                // calculations: PreSession to SessionStart gives the open sound,
                                // and SessionStart to PostSessionStart gives the close sound.
                                if (ret.Value.CurrentSession == SessionType.SessionStart && _currentSessionType == SessionType.PreSession)
                                    _subscriptionManager.PlaySound(SoundEvent.MarketOpen);
                                else if (ret.Value.CurrentSession == SessionType.PostSessionStart && _currentSessionType == SessionType.SessionStart)
                                    _subscriptionManager.PlaySound(SoundEvent.MarketClose);
                            }
                            _currentSessionType = ret.Value.CurrentSession;
                            notifyListeners = true;
                        }
                    }
                }
            }

            ret ??= SessionTimeData.Default;
            if (notifyListeners)
            {
                // Publishing outside the lock keeps subscribers' handlers from running while the
                // lock is held.
                _sessionTimeData.OnNext(ret.Value);
            }
            return ret.Value;
        }

        /// <summary>
        /// Maps the current time to a session, rebuilding the date's boundaries only when the date
        /// changes.
        /// </summary>
        private SessionTimeData GenerateSessionTimeData()
        {
            // The boundaries are rebuilt when the date changes; for example, a poll at 00:00:00
            // after one at 23:59:59 builds them for the new day.
            if (!_sessionInfo.HasValue || _sessionInfo.Value.ForDate != _currentTime.Date)
            {
                _sessionInfo = new SessionsForDate(_currentTime.Date, Calculator!);
            }

            return _sessionInfo.Value.SessionTimeAt(_currentTime);
        }
    }
}
