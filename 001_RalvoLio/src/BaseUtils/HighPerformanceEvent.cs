using System;
using System.Net.Http;
using System.Threading;
using Newtonsoft.Json;
using Sessions;

namespace BaseUtils
{
    /// <summary>
    /// When subscribed to an off set this object will get signaled once every x ticks
    /// it is particularly useful for homing in on a target time, as it fires after total
    /// time has elapsed, instead of every x seconds/ms/us etc, which is basically never
    /// useful when targetting an off set. 
    /// </summary>
    public class HighPerformanceEvent : IDisposable
    {
        /// <summary>
        /// The wait handle the scheduler signals when NextTrigger is reached.
        /// </summary>
        public AutoResetEvent Event { get; }
        public int TicksInterval { get; }
        /// <summary>
        /// Absolute UtcTicks deadline; stays 0 until ResetNextTrigger runs, which the constructor
        /// only does when AutoReset is true.
        /// </summary>
        public long NextTrigger { get; private set; }

        public bool AutoReset { get; }
        bool Disposed { get; set;  }

        public HighPerformanceEvent(AutoResetEvent resetEvent, int ticksInterval, bool autoReset)
        {
            Event = resetEvent;
            TicksInterval = ticksInterval;
            AutoReset = autoReset;
            // The deadline is set before registering, so the scheduler never sees a live
            // auto-reset event without a trigger time.
            if (AutoReset)
            {
                ResetNextTrigger();
            }
            HighPerformanceTime.RegisterEvent(this);
        }

        public long ResetNextTrigger()
        {
            // Example: at UtcTicks 1,000,000 with an interval of 10,000, the next trigger is
            // 1,010,000.
            NextTrigger = HighPerformanceTime.UtcTicks + TicksInterval;
            return NextTrigger;
        }

        public void Dispose()
        {
            // The flag is set before unregistering, so a later check of it sees the event as
            // finished.
            Disposed = true;
            HighPerformanceTime.UnRegisterEvent(this);
        }
    }
}
