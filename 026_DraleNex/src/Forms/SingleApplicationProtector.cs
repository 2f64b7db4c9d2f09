/*
 * Keeps one instance of the application running across processes by using a named mutex and two
 * named auto-reset events. Protect takes the mutex, starts a background monitor and runs the
 * supplied action, then cancels the monitor when the action returns. A process that finds the
 * mutex taken asks the user: Yes signals the exit event, waits and retries, Cancel signals the
 * show event and stops, and any other answer shows the dialog again. The monitor posts restore or
 * close work for the main form to the UI SynchronizationContext.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Extensions;
using caltaVan.Forms;
using caltaVan.UI.Main;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DraleNex.UI.Main;

namespace DraleNex.Forms;

public class SingleApplicationProtector : IDisposable
{
    /// <summary>
    /// Every process opens these same names, so they must match across instances for signalling to
    /// reach the running copy.
    /// </summary>
    public const string ExitHandleName = "RalvoLioAppExitHandle";
    public const string ShowHandleName = "RalvoLioAppShowHandle";
    public const string MutexName = "RalvoLioAppMutex";
    readonly Action _runProcess;
    readonly CancellationTokenSource _cancellationTokenSource = new();
    EventWaitHandle _askForExitHandle;
    EventWaitHandle _askForShowHandle;
    /// <summary>
    /// The first exit request closes the main form, and any later one terminates the process.
    /// </summary>
    int _timesAskedForExit;
    bool _isDisposing;

    public SingleApplicationProtector(Action runProcess)
    {
        _runProcess = runProcess;
    }

    ~SingleApplicationProtector()
    {
        Dispose();
    }

    public void Dispose()
    {
        // Guards against a second run, such as an explicit Dispose followed by the finalizer.
        if (_isDisposing) return;

        _isDisposing = true;

        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();

        _askForExitHandle?.Dispose();
        _askForShowHandle?.Dispose();

        _askForExitHandle = null;
        _askForShowHandle = null;
    }

    public void Protect()
    {
        // Auto-reset means each Set releases a single waiter and then clears.
        using (_askForExitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, ExitHandleName))
        using (_askForShowHandle = new EventWaitHandle(false, EventResetMode.AutoReset, ShowHandleName))
        {
            while (true)
            {
                using Mutex mutex = new(true, MutexName, out bool applicationIsNotRunning);

                if (applicationIsNotRunning)
                {
                    // The monitor runs on the thread pool while _runProcess blocks this thread.
                    Task.Run(EventHandlesMonitoring, _cancellationTokenSource.Token);

                    try
                    {
                        _runProcess();
                    }
                    finally
                    {
                        // Cancelling wakes the monitor's WaitAny through the token's wait handle,
                        // which ends its loop.
                        _cancellationTokenSource.Cancel();
                    }

                    return;
                }
                else
                {
                    Form stopQuestion = new AlreadyRunningForm
                    {
                        TopMost = true
                    };

                    DialogResult answer = stopQuestion.ShowDialog();

                    if (answer == DialogResult.Yes) // Force and Start new instance
                    {
                        _askForExitHandle.Set();
                        // Gives the running instance time to close before the retry; if the mutex
                        // is still held, the dialog appears again.
                        Thread.Sleep(TimeSpan.FromSeconds(5));
                        continue;
                    }

                    if (answer == DialogResult.Cancel)
                    {
                        break;
                    }
                }
            }

            // Reached only after Cancel, so the running instance is asked to come forward.
            _askForShowHandle.Set();
        }
    }

    void EventHandlesMonitoring()
    {
        bool monitoringStopRequested = false;

        while (!monitoringStopRequested)
        {
            // Clearing both events first drops any signal set before this wait.
            _askForExitHandle.Reset();
            _askForShowHandle.Reset();
            // Index 0 is an exit request, 1 a show request and 2 cancellation.
            int askedHandleIndex = WaitHandle.WaitAny([_askForExitHandle, _askForShowHandle, _cancellationTokenSource.Token.WaitHandle]);

            monitoringStopRequested = true;

            // Checked after waking, so cancellation wins even when an event fired too.
            bool stopRequested = _cancellationTokenSource.Token.IsCancellationRequested;

            if (!stopRequested && askedHandleIndex == 1)
            {
                // A show or exit request keeps monitoring; only cancellation ends it.
                monitoringStopRequested = false;
                BringToFront();
            }

            if (!stopRequested && askedHandleIndex == 0)
            {
                // Kept monitoring, so a later request (the other copy asking again) ends the process.
                monitoringStopRequested = false;
                ExitApplication();
            }
        }
    }

    void ExitApplication()
    {
        // The monitor runs off the UI thread, so form work is posted to the UI context.
        this.Service<SynchronizationContext>()
            .Post(state =>
            {
                if (_timesAskedForExit == 0)
                {
                    caltaVan.DataManager.DataManager.ShowApplicationClosingConfirmation = false;
                    this.Service<MainForm>().Close();
                }
                else
                {
                    // A second request, such as another Yes after the five-second retry, ends the
                    // process at once.
                    Environment.Exit(0);
                }

                _timesAskedForExit++;
            }, null);
    }

    void BringToFront()
    {
        this.Service<SynchronizationContext>()
            .Post(state =>
            {
                MainForm mainForm = this.Service<MainForm>();
                mainForm.WindowState = FormWindowState.Normal;
                mainForm.Show();

                // SetForegroundWindow is called only with a nonzero window handle.
                if (mainForm.Handle != nint.Zero)
                {
                    FormUtils.SetForegroundWindow(mainForm.Handle);
                }
            }, null);
    }
}
