/*
 * Tracks which trading session the server clock is in and tells listeners when that changes. The
 * constructor builds a session calculator for NYSE and, if it gets one, starts a 100 ms timer.
 * Each tick stops the timer, runs the calculation, logs any exception and restarts the timer, so a
 * new interval begins only after the calculation ends. The calculation cuts server time to whole
 * seconds and acts only on a new second, on a reconnect or when forced; it then notifies listeners
 * and plays sounds on open and close.
 */
using System;
using System.Timers;
using BaseUtils;
using caltaVan.UI.Sounds;
using Sessions;

namespace caltaVan.SessionManager
{
    public class SessionManager
    {
        /// <summary>
        /// This is a public delegate field, not an event: subscribe with += because = replaces
        /// every other handler.
        /// </summary>
        public EventHandler<SessionTimeData> SessionDataUpdate;

        private const int PollingInterval = 100;
        private System.Timers.Timer _timer;

        private SessionsForDate? _sessionInfo = null;
        /// <summary>
        /// MinValue means there is no time yet, and it makes the next known server time
        /// recalculate.
        /// </summary>
        private DateTime _currentTime = DateTime.MinValue;
        private bool? _isConnected = null;
        /// <summary>
        /// Null until the first computation, so the first computation never plays a sound.
        /// </summary>
        private SessionType? _currentSessionType = null;

        public SessionManager()
        {
            try
            {
                // If this throws or returns null, no timer starts and every calculation returns
                // SessionTimeData.Default.
                Calculator = SessionCalculator.GetCalculator(
                    DefaultMarketSessionsManager.DefaultSessionsManager, "NYSE", "*", Period.Everyday, 1, 0);
                if (Calculator != null)
                {
                    Calculator.SessionsVisible = Int32.MaxValue;
                    _timer = new System.Timers.Timer(PollingInterval);
                    _timer.Start();
                    _timer.Elapsed += OnTimer;
                }
                else
                {
                    Logging.Log("Error", "SessionManager", "GetCalculator returned NULL", true);
                }
            }
            catch (Exception e)
            {
                ExceptionLogging.LogException(e);
            }
        }

        private ISessionCalculator Calculator { get; }

        private void OnTimer(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            try
            {
                CalculateSessionTimeInternal();
            }
            catch (Exception exception)
            {
                ExceptionLogging.LogExceptionDirect(exception);
            }
            _timer.Start();
        }

        /// <summary>
        /// Forces a recompute and a listener notification even within the same second, provided the
        /// client is connected and server time is known; otherwise it returns Default.
        /// </summary>
        public SessionTimeData CalculateSessionTime()
        {
            return CalculateSessionTimeInternal(true);
        }
        private SessionTimeData CalculateSessionTimeInternal(bool force = false)
        {
            if (Calculator == null) return SessionTimeData.Default;

            SessionTimeData? ret = null;
            var notifyListeners = false;

            // On the first call _isConnected is null, so the current state is always recorded
            // here.
            var newIsConnected = DataManager.DataManager.IsConnected;
            if (_isConnected != newIsConnected)
            {
                _isConnected = newIsConnected;
                if (!_isConnected.Value)
                {
                    // Clearing the time makes the first server time after a reconnect recompute;
                    // for now, listeners get Default.
                    _currentTime = DateTime.MinValue;
                    notifyListeners = true;
                }
            }

            if (_isConnected.Value)
            {
                var serverTime = RalvoLio.DataClient.Subscriptions.BaseSubscriptionManager.ServerTime;
                if (serverTime != DateTime.MinValue)
                {
                    // Drops the sub-second part, so 09:30:00.750 becomes 09:30:00.000 and
                    // recalculation happens at most once per second unless forced.
                    serverTime = serverTime.AddTicks(-(serverTime.Ticks % TimeSpan.TicksPerSecond));
                    if (force || _currentTime == DateTime.MinValue || serverTime != _currentTime)
                    {
                        _currentTime = serverTime;
                        ret = GenerateSessionTimeData();

                        // Sounds play only on PreSession to SessionStart or on SessionStart to
                        // PostSessionStart; a jump that skips a session plays nothing.
                        if (_currentSessionType.HasValue)
                        {
                            if (ret.Value.CurrentSession == SessionType.SessionStart && _currentSessionType == SessionType.PreSession)
                            {
                                DataManager.DataManager.PlaySound(SoundEvent.MarketOpen);
                            }
                            else if (ret.Value.CurrentSession == SessionType.PostSessionStart && _currentSessionType == SessionType.SessionStart)
                            {
                                DataManager.DataManager.PlaySound(SoundEvent.MarketClose);
                            }
                        }
                        _currentSessionType = ret.Value.CurrentSession;

                        notifyListeners = true;
                    }
                }
            }

            if (!ret.HasValue) ret = SessionTimeData.Default;

            if (notifyListeners)
            {
                // When reached from the timer, this runs on a thread-pool thread rather than the
                // UI thread.
                SessionDataUpdate?.Invoke(this, ret.Value);
            }

            return ret.Value;
        }

        private SessionTimeData GenerateSessionTimeData()
        {
            // Boundaries are rebuilt only when the current date differs from the cached one.
            if (!_sessionInfo.HasValue || _sessionInfo.Value.ForDate != _currentTime.Date)
            {
                _sessionInfo = GetSessionsForDate(_currentTime.Date);
            }

            return _sessionInfo.Value.SessionTimeAt(_currentTime);
        }

        private SessionsForDate GetSessionsForDate(DateTime serverTime) =>
            new SessionsForDate(serverTime, Calculator);
    }
}
