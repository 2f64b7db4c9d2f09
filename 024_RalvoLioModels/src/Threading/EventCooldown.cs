using System;
using System.Threading;
using Timer = System.Threading.Timer;

namespace RalvoLio.Models.Threading
{
    /// <summary>
    /// Gathers a burst of events into one call: each Accumulate restarts the cooldown, and the
    /// callback runs once the cooldown has passed with no new event. With a maximum delay, a burst
    /// that goes on longer still gets a call at most that long after its first event. The
    /// callback runs on a timer thread, not the caller's.
    /// </summary>
    public class EventCooldown<T> : IDisposable
    {
        private readonly object _lock = new();
        private readonly TimeSpan _cooldown;
        private readonly TimeSpan? _maxDelay;
        private readonly Action<T> _callback;
        private readonly Timer _timer;
        private DateTime? _burstStart;
        private T _value;

        public EventCooldown(TimeSpan cooldown, Action<T> callback, TimeSpan? maxDelay = null)
        {
            _cooldown = cooldown;
            _maxDelay = maxDelay;
            _callback = callback ?? throw new ArgumentNullException(nameof(callback));
            _timer = new Timer(OnTimer);
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Records an event; the value of the last event before the call is the one passed on.
        /// </summary>
        public void Accumulate(T value)
        {
            lock (_lock)
            {
                if (IsDisposed)
                    return;
                _value = value;
                var now = DateTime.UtcNow;
                _burstStart ??= now;
                var due = _cooldown;
                if (_maxDelay is { } maxDelay)
                {
                    var left = _burstStart.Value + maxDelay - now;
                    if (left < due)
                        due = left < TimeSpan.Zero ? TimeSpan.Zero : left;
                }
                _timer.Change(due, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Drops the pending call, if any.
        /// </summary>
        public void Cancel()
        {
            lock (_lock)
            {
                _burstStart = null;
                _value = default;
                if (!IsDisposed)
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                _burstStart = null;
                _timer.Dispose();
            }
        }

        private void OnTimer(object state)
        {
            T value;
            lock (_lock)
            {
                if (IsDisposed || _burstStart == null)
                    return;
                _burstStart = null;
                value = _value;
                _value = default;
            }
            _callback(value);
        }
    }

    /// <summary>
    /// An EventCooldown whose events carry no value.
    /// </summary>
    public class EventCooldown : EventCooldown<object>
    {
        public EventCooldown(TimeSpan cooldown, Action callback, TimeSpan? maxDelay = null)
            : base(cooldown, _ => callback(), maxDelay)
        {
        }

        public void Accumulate() => Accumulate(null);
    }
}
