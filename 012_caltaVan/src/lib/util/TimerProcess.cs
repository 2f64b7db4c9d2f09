using System;
using System.Threading;

namespace lib.util
{
    /// <summary>A job run every getInterval() milliseconds by a TimerProcess.</summary>
    public interface ITimerProcess
    {
        void run();

        int getInterval();
    }

    /// <summary>
    /// Runs a job on a background thread of its own, first after one interval and then every
    /// interval after the previous run ended, until endProcess. A failing run is logged and the
    /// next one still comes.
    /// </summary>
    public class TimerProcess
    {
        private readonly ITimerProcess process;
        private readonly ManualResetEvent ended = new ManualResetEvent(false);
        private Thread thread;

        public TimerProcess(ITimerProcess a_process)
        {
            this.process = a_process;
        }

        public void start()
        {
            this.thread = new Thread(this.loop);
            this.thread.IsBackground = true;
            this.thread.Name = "TimerProcess " + this.process.GetType().Name;
            this.thread.Start();
        }

        private void loop()
        {
            while (!this.ended.WaitOne(this.process.getInterval()))
            {
                try
                {
                    this.process.run();
                }
                catch (Exception ex)
                {
                    Library.errHandle(this, ex);
                }
            }
        }

        /// <summary>Stops the runs; a run already going finishes.</summary>
        public void endProcess()
        {
            this.ended.Set();
        }
    }
}
