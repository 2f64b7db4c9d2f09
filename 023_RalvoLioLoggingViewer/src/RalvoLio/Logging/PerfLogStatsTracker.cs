using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace RalvoLio.Logging {
    /// <summary>
    /// Times a repeated piece of work (Start ... Pause) and writes one "Stats" line to the
    /// performance log per report interval: how many stretches ran, their total and longest time,
    /// and the event counts handed in through SetEventValue over that interval.
    /// </summary>
    public class PerfLogStatsTracker {
        private readonly Stopwatch _stretch = new Stopwatch();
        private readonly Dictionary<string, long> _events = new Dictionary<string, long>();
        private DateTime _intervalStart = DateTime.UtcNow;
        private TimeSpan _total;
        private TimeSpan _longest;
        private int _count;

        public PerfLogStatsTracker(string name, TimeSpan reportInterval) {
            Name = name;
            ReportInterval = reportInterval;
        }

        public string Name { get; }
        public TimeSpan ReportInterval { get; }

        public void Start() {
            _stretch.Restart();
        }

        /// <summary>
        /// Adds the value of one stretch to the event's total for the current interval.
        /// </summary>
        public void SetEventValue(string eventName, long value) {
            _events.TryGetValue(eventName, out var total);
            _events[eventName] = total + value;
        }

        /// <summary>
        /// Ends the stretch, lets the caller hand in its event values, and reports when the
        /// interval is over.
        /// </summary>
        public void Pause(Action beforeReporting = null) {
            _stretch.Stop();
            var elapsed = _stretch.Elapsed;
            _count++;
            _total += elapsed;
            if (elapsed > _longest)
                _longest = elapsed;

            beforeReporting?.Invoke();

            var now = DateTime.UtcNow;
            if (now - _intervalStart < ReportInterval)
                return;

            var events = string.Join(";", _events.Select(e => e.Key + "=" + e.Value.ToString(CultureInfo.InvariantCulture)));
            var data = $"Count={_count};Total={_total.TotalMilliseconds.ToString("F3", CultureInfo.InvariantCulture)}ms;Max={_longest.TotalMilliseconds.ToString("F3", CultureInfo.InvariantCulture)}ms" + (events.Length > 0 ? ";" + events : string.Empty);
            PerfLogHelper.Write(now, "Stats", Name, data, null);

            _intervalStart = now;
            _count = 0;
            _total = TimeSpan.Zero;
            _longest = TimeSpan.Zero;
            _events.Clear();
        }
    }
}
