/*
 * Drives a market clock display. A view model polls the session manager service on a fixed period
 * and publishes the current session, the current time and a countdown to the next session as
 * observable properties. The tick source is chosen once from configuration. One option is a
 * disposable dispatcher timer from the injected provider, which calls ApplyTick directly at
 * background priority. The other is a thread-pool timer whose callback queues ApplyTick onto the
 * dispatcher. Either timer is held in one single-assignment disposable, so disposing the view
 * model stops ticking, and a component class builds the view model from the service provider and
 * supplies the matching view.
 */
using System;
using System.Drawing;
using System.Reactive.Disposables;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Utils;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.ViewModels;
using RalvoLio.DataClient.SessionManager;

namespace caltaVan.Components.Clock
{
    [ComponentDeclaration(
        "Clock",
        typeof(ClockView),
        FormType = FormTypeEnum.ClockForm,
        TypeWindows = TypeWindows.Clock,
        ToolbarKey = "Clock",
        Title = "Market Clock",
        ToolbarButtons = ToolbarButtons.None,
        DefaultWidth = 305,
        DefaultHeight = 205,
        RibbonGroup = WpfShellRibbonGroup.Application)]
    public partial class ClockViewModel : ObservableObject, IDisposable, IZoomViewerViewModelProvider
    {
        /// <summary>
        /// Read once per process at type initialization, defaulting to true; it decides which timer
        /// branch every instance takes.
        /// </summary>
        private static readonly bool UseDispatcherTimer =
            BaseUtils.ConfigUtils.GetConfigBoolean("Clock.UseDispatcherTimer", true);

        /// <summary>
        /// Configured in milliseconds with a default of 100, so the countdown text refreshes about
        /// ten times a second.
        /// </summary>
        private static readonly TimeSpan TickPeriod = TimeSpan.FromMilliseconds(
            BaseUtils.ConfigUtils.GetConfigInteger("Clock.TickPeriod", 100));

        /// <summary>
        /// The view's DataTriggers match the SessionType names SessionStart, NonBusinessDay, Holiday and
        /// Closed, so renaming them changes the display.
        /// </summary>
        [ObservableProperty] private Sessions.SessionType _currentSession;
        [ObservableProperty] private DateTime _currentTime;
        [ObservableProperty] private string _timeToNextSession = string.Empty;

        public ISessionManagerService SessionManagerService { get; }

        /// <summary>
        /// SingleAssignmentDisposable accepts a single assignment, and the constructor sets it in
        /// exactly one branch.
        /// </summary>
        private readonly SingleAssignmentDisposable _timerDisposable = new SingleAssignmentDisposable();

        public ZoomViewerViewModel ZoomViewerViewModel { get; } = new ZoomViewerViewModel
        {
            HideDefaultControls = true,
        };

        public ClockViewModel(ISessionManagerService sessionManagerService, IDispatcherTimerProvider dispatcherTimerProvider)
        {
            SessionManagerService = sessionManagerService;

            if (UseDispatcherTimer)
            {
                IDisposableDispatcherTimer timer = dispatcherTimerProvider.CreateDisposableTimer(
                    TickPeriod,
                    ApplyTick,
                    System.Windows.Threading.DispatcherPriority.Background);
                timer.Start();
                _timerDisposable.Disposable = timer;
            }
            else
            {
                // A due time of zero fires the first callback at once, then once every TickPeriod
                // on a thread-pool thread.
                var timer = new System.Threading.Timer(OnTimerPoolTick, null, TimeSpan.Zero, TickPeriod);
                _timerDisposable.Disposable = timer;
            }
        }

        private void OnTimerPoolTick(object state)
        {
            // Property updates are queued onto the UI dispatcher rather than raised on the
            // thread-pool thread.
            DispatcherWrapper.Instance.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, ApplyTick);
        }

        private void ApplyTick()
        {
            var t = SessionManagerService.CalculateSessionTime();
            CurrentSession = t.CurrentSession;
            CurrentTime = t.CurrentTime;

            // This format omits the day component, so for 1 day 2:03:04 it yields 2:03:04, and the
            // branch below prefixes the days to give "1 day + 2:03:04".
            string time = t.TimeToNextSession.ToString("h\\:mm\\:ss");
            if (t.TimeToNextSession.Days > 0)
            {
                var days = t.TimeToNextSession.Days == 1 ? "day" : "days";
                TimeToNextSession = $"{t.TimeToNextSession.Days} {days} + {time}";
            }
            else
            {
                TimeToNextSession = time;
            }
        }

        public void Dispose()
        {
            // Disposes whichever timer the constructor assigned, which stops further ticks.
            _timerDisposable.Dispose();
        }
    }

    public class ClockWpfComponent : WpfComponent
    {
        public ClockWpfComponent()
            : base("Market Clock", FormTypeEnum.ClockForm, ToolbarButtons.None)
        {
            // Matches the DefaultWidth and DefaultHeight declared in the view model's
            // ComponentDeclaration attribute.
            Size = new Size(305, 205);
        }

        public override ObservableObject CreateViewModel(IServiceProvider services)
        {
            // GetRequiredService throws if either dependency is not registered.
            return new ClockViewModel(
                services.GetRequiredService<ISessionManagerService>(),
                services.GetRequiredService<IDispatcherTimerProvider>());
        }

        public override System.Windows.FrameworkElement CreateView(IServiceProvider services)
        {
            return new ClockView();
        }
    }
}
