using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace BaseUtils
{
    /// <summary>
    /// A UTC clock with stopwatch resolution, and the scheduler that signals registered
    /// HighPerformanceEvents once their NextTrigger is reached.
    /// </summary>
    public class HighPerformanceTime : ITime, ITimeProvider
    {
        private static readonly long StartUtcTicks = DateTime.UtcNow.Ticks;
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly Dictionary<HighPerformanceEvent, long> Events = new Dictionary<HighPerformanceEvent, long>();
        private static Thread SchedulerThread;

        /// <summary>
        /// The current UTC time in ticks.
        /// </summary>
        public static long UtcTicks
        {
            get { return StartUtcTicks + (long)(Clock.ElapsedTicks * ((double)TimeSpan.TicksPerSecond / Stopwatch.Frequency)); }
        }

        /// <summary>
        /// The time taken by the last SampleNow.
        /// </summary>
        public DateTime UtcNow { get; private set; } = DateTime.UtcNow;

        public void SampleNow()
        {
            UtcNow = new DateTime(UtcTicks, DateTimeKind.Utc);
        }

        public static void RegisterEvent(HighPerformanceEvent highPerformanceEvent)
        {
            lock (Events)
            {
                Events[highPerformanceEvent] = 0;
                if (SchedulerThread == null)
                {
                    SchedulerThread = new Thread(RunScheduler) { IsBackground = true, Name = "HighPerformanceTime" };
                    SchedulerThread.Start();
                }
                Monitor.PulseAll(Events);
            }
        }

        public static void UnRegisterEvent(HighPerformanceEvent highPerformanceEvent)
        {
            lock (Events)
            {
                Events.Remove(highPerformanceEvent);
            }
        }

        /// <summary>
        /// Each event is signalled once per trigger time: an auto-reset event is moved on to its next
        /// trigger, any other one waits until its owner calls ResetNextTrigger again.
        /// </summary>
        private static void RunScheduler()
        {
            List<HighPerformanceEvent> due = new List<HighPerformanceEvent>();
            while (true)
            {
                lock (Events)
                {
                    while (Events.Count == 0)
                    {
                        Monitor.Wait(Events);
                    }
                    long now = UtcTicks;
                    due.Clear();
                    foreach (KeyValuePair<HighPerformanceEvent, long> pair in Events)
                    {
                        long trigger = pair.Key.NextTrigger;
                        if (trigger != 0 && trigger != pair.Value && now >= trigger)
                        {
                            due.Add(pair.Key);
                        }
                    }
                    foreach (HighPerformanceEvent highPerformanceEvent in due)
                    {
                        Events[highPerformanceEvent] = highPerformanceEvent.NextTrigger;
                        if (highPerformanceEvent.AutoReset)
                        {
                            highPerformanceEvent.ResetNextTrigger();
                        }
                        highPerformanceEvent.Event.Set();
                    }
                }
                Thread.Sleep(1);
            }
        }
    }
}
