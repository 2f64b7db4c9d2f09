/*
 * Wraps a managed background thread around a caller's delegate and registers the wrapper in a
 * static list while the delegate runs. It exposes per-thread CPU times and priorities through an
 * attached ProcessThread. Start creates the thread once. The thread body optionally sleeps,
 * registers, runs the delegate, records any exception, signals a finish event, and finally
 * unregisters and disposes itself. Terminate and TerminateAll only raise flags read through
 * IsTerminated, while Stop waits briefly on the finish event and aborts the thread if it has not
 * signalled.
 */
#define TRACE

using BaseUtils;
using BaseUtils.Visuals;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace BaseClasses
{
    [SupportsVisual]
    public sealed class TZThread : IDisposable
    {
        /// <summary>
        /// Created unsignalled by Start and set by the thread body after the delegate returns; Stop
        /// waits on it and Dispose closes it.
        /// </summary>
        private ManualResetEvent ThreadIsFinishedEvent;
        private Thread Thread;
        /// <summary>
        /// Exactly one of the two delegates is set, depending on the constructor used;
        /// ThreadExecute calls the plain one when present.
        /// </summary>
        private readonly ThreadStart ThreadStart;
        private readonly ParameterizedThreadStart ParameterizedThreadStart;

        /// <summary>
        /// Incremented under the list lock on every add or remove, so callers can tell when a
        /// snapshot from GetAllRunningThreads is stale.
        /// </summary>
        public static int AllRunningThreadsVersion { get; private set; }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it while threads register
        /// and unregister.
        /// </summary>
        public static List<TZThread> GetAllRunningThreads()
        {
            lock (AllRunningThreads)
            {
                return new List<TZThread>(AllRunningThreads);
            }
        }

        /// <summary>
        /// Process-wide flag set by TerminateAll and never cleared here. Once it is set, every
        /// instance reports terminated and newly started threads return without running their
        /// delegate.
        /// </summary>
        private static bool IsTerminatingAll { get; set; }

        [VisualField("Name", true, 200)]
        public string ThreadName { get; }

        [VisualField("ClrId", true, 60)]
        public int Id
        {
            get { return Thread.ManagedThreadId; }
        }

        /// <summary>
        /// This value and the time and priority values below come from ProcessThread, which the
        /// thread body assigns when it starts; before that they return -1 or zero.
        /// </summary>
        [VisualField("Id", true, 60)]
        public int OSThreadId
        {
            get
            {
                if (ProcessThread == null)
                {
                    return -1;
                }
                return ProcessThread.Id;
            }
        }

        private object Param { get; set; }

        [VisualField("TotalTime", FormatType.Elapsed)]
        public TimeSpan TotalTime
        {
            get
            {
                if (ProcessThread == null)
                {
                    return TimeSpan.Zero;
                }
                return ProcessThread.TotalProcessorTime;
            }
        }

        [VisualField("KernelTime", FormatType.Elapsed)]
        public TimeSpan KernelTime
        {
            get
            {
                if (ProcessThread == null)
                {
                    return TimeSpan.Zero;
                }
                return ProcessThread.PrivilegedProcessorTime;
            }
        }

        [VisualField("UserTime", FormatType.Elapsed)]
        public TimeSpan UserTime
        {
            get
            {
                if (ProcessThread == null)
                {
                    return TimeSpan.Zero;
                }
                return ProcessThread.UserProcessorTime;
            }
        }

        [VisualField("CurrPriority")]
        public int CurrPriority
        {
            get
            {
                if (ProcessThread == null)
                {
                    return -1;
                }
                return ProcessThread.CurrentPriority;
            }
        }

        [VisualField("BasePriority")]
        public int BasePriority
        {
            get
            {
                if (ProcessThread == null)
                {
                    return -1;
                }
                return ProcessThread.BasePriority;
            }
        }

        /// <summary>
        /// Per-instance flag raised by Terminate.
        /// </summary>
        private bool IsTerminateAll { get; set; }

        [VisualField("Priority")]
        public ThreadPriority Priority
        {
            get
            {
                if (Thread != null)
                {
                    return Thread.Priority;
                }
                return ThreadPriority.Normal;
            }
            set
            {
                if (Thread != null)
                {
                    Thread.Priority = value;
                }
            }
        }

        [VisualField("IsTerminated")]
        public bool IsTerminated
        {
            get { return IsTerminateAll || IsTerminatingAll; }
        }

        [VisualField("LastException")]
        public Exception LastException { get; private set; }

        [VisualField("IsRunning")]
        public bool IsRunning
        {
            // False once termination is requested, even while the delegate is still executing.
            get { return Thread != null && Thread.IsAlive && !IsTerminated; }
        }

        [VisualField("StartDelayTime", FormatType.TimeSpan)]
        private TimeSpan StartDelayTime { get; set; }

        public ProcessThread ProcessThread { get; set; }

        private string LoggingArea = "TZThread";
        /// <summary>
        /// Milliseconds Stop waits for the finish event before aborting.
        /// </summary>
        private int KillTimeout = 100;

        public TZThread(string name, ThreadStart threadDelegate)
        {
            ThreadStart = threadDelegate;
            ThreadName = name;
        }

        public TZThread(string name, ParameterizedThreadStart threadDelegate, object param)
        {
            ParameterizedThreadStart = threadDelegate;
            ThreadName = name;
            Param = param;
        }

        /// <summary>
        /// Flags every registered thread, then polls the list up to 20 times at 5 ms. It therefore
        /// returns after roughly 100 ms at most, whether or not all threads have left.
        /// </summary>
        public static void TerminateAll()
        {
            IsTerminatingAll = true;
            lock (AllRunningThreads)
            {
                for (int i = 0; i < AllRunningThreads.Count; i++)
                {
                    AllRunningThreads[i].Terminate();
                }
            }
            int retries = 20;
            while (retries > 0 && AllRunningThreads.Count > 0)
            {
                retries--;
                System.Threading.Thread.Sleep(5);
            }
        }

        private bool Disposed { get; set; }

        /// <summary>
        /// Stops the thread if one is still referenced, then closes the event and removes this
        /// instance from the list. The thread body also calls this when it ends; the second Remove
        /// finds nothing but still bumps the version.
        /// </summary>
        public void Dispose()
        {
            Disposed = true;
            if (Thread != null)
            {
                Stop();
                if (ThreadIsFinishedEvent != null)
                {
                    ThreadIsFinishedEvent.Close();
                    ThreadIsFinishedEvent = null;
                }
            }
            lock (AllRunningThreads)
            {
                AllRunningThreadsVersion++;
                AllRunningThreads.Remove(this);
            }
            Logging.Log("Info", LoggingArea, string.Format("Freeing Thread {0}, {1} Thread remains", ThreadName, AllRunningThreads.Count), true);
        }

        private void ThreadExecute()
        {
            string threadName = ThreadName;
            // Returns before registering and before the finally block, so a thread started after
            // TerminateAll is neither listed nor disposed.
            if (IsTerminatingAll)
            {
                return;
            }
            try
            {
                ProcessThread = ThreadUtils.GetCurrentProcessThread();
                if (StartDelayTime > TimeSpan.Zero)
                {
                    // The start delay runs before registration, so a delayed thread is absent from
                    // the list while it sleeps.
                    System.Threading.Thread.Sleep(StartDelayTime);
                }
                lock (AllRunningThreads)
                {
                    AllRunningThreadsVersion++;
                    AllRunningThreads.Add(this);
                }
                Logging.Log("Debug", LoggingArea, string.Format("Starting {0} for {1} [{2}], {3} Total {4} running", "TZThread", "ThreadName", threadName, AllRunningThreads.Count, "TZThread"), true);
                try
                {
                    if (ThreadStart != null)
                    {
                        ThreadStart();
                    }
                    else
                    {
                        ParameterizedThreadStart(Param);
                    }
                }
                catch (Exception ex)
                {
                    // Delegate exceptions are kept in LastException and logged instead of escaping
                    // the thread, and execution continues to signal the finish event.
                    LastException = ex;
                    string crashMessage = "DratetroThread Crash(ex): [" + threadName + "] : [" + ex.Message + ex.StackTrace + "]";
                    Trace.WriteLine(crashMessage);
                    Console.WriteLine(crashMessage);
                    Logging.LogException(ex);
                }
                try
                {
                    // Setting the event here lets the Dispose call in the finally block pass
                    // Stop's wait at once. The catch covers the event having been closed by a
                    // concurrent Dispose.
                    ThreadIsFinishedEvent?.Set();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            finally
            {
                lock (AllRunningThreads)
                {
                    AllRunningThreadsVersion++;
                    AllRunningThreads.Remove(this);
                }
                if (Disposed)
                {
                    Logging.Log("Debug", LoggingArea, "Old Crash was here, DratetroThread was Disposed. TZThread ThreadName [" + threadName + "]", true);
                }
                Logging.Log("Debug", LoggingArea, string.Format("Completed {0} for {1} [{2}], {3} Total {4} running", "TZThread", "ThreadName", threadName, AllRunningThreads.Count, "TZThread"), true);
                Dispose();
            }
        }

        public void Start(TimeSpan startDelayTime)
        {
            // Skips the call if a thread or event already exists, so repeated calls do not spawn a
            // second thread; being a background thread, it does not keep the process alive.
            if (Thread == null && ThreadIsFinishedEvent == null)
            {
                ThreadIsFinishedEvent = new ManualResetEvent(false);
                Thread = new Thread(new ThreadStart(ThreadExecute));
                Thread.Name = ThreadName;
                Thread.IsBackground = true;
                StartDelayTime = startDelayTime;
                Thread.Start();
            }
        }

        public void Start()
        {
            Start(TimeSpan.Zero);
        }

        public void Stop()
        {
            if (Thread != null && Thread.IsAlive)
            {
                if (!IsTerminated)
                {
                    Terminate();
                }
                // Waits KillTimeout milliseconds for the finish event and calls Thread.Abort if it
                // is still unsignalled; the Thread reference is dropped either way.
                if (!ThreadIsFinishedEvent.WaitOne(KillTimeout, true))
                {
                    Thread.Abort();
                }
                Thread = null;
            }
        }

        /// <summary>
        /// Only raises the flag; nothing here interrupts the running delegate.
        /// </summary>
        public void Terminate()
        {
            if (IsTerminated)
            {
                return;
            }
            IsTerminateAll = true;
        }

        private static readonly List<TZThread> AllRunningThreads = new List<TZThread>();
    }
}
