/*
 * Turns each broker snapshot into the indicator's and the popup's view models, and shows and hides
 * one borderless popup window. The broker calls the listener on its own thread, so every snapshot
 * is queued to the UI dispatcher and applied there. Pointer flags, the pin and a 300 ms timer
 * decide when the popup hides: leaving starts the timer, and the tick hides the popup only if
 * nothing still holds it open. The popup window is created on first show, given its owner at
 * creation, and placed again above the anchor on every show.
 */
namespace caltaVan.UI.ConnectionInfo;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

using RalvoLio.DataClient.Connectivity;
using RalvoLio.Models.DataClient.Interfaces;

/// <summary>
/// The status-bar connection indicator and its popup: snapshots of the metrics broker feed both
/// view models on the UI thread; the popup opens while the pointer is over the element or the
/// popup, stays while pinned (a click on the element pins and unpins it), and opens by itself when
/// the connection is lost while the application is in front.
/// </summary>
public sealed class ConnectionInfoService : IConnectionInfoService
{
    /// <summary>
    /// Long enough for the pointer to cross from the element to the popup: OnPopupMouseEnter stops
    /// the timer before it fires.
    /// </summary>
    private static readonly TimeSpan s_closeDelay = TimeSpan.FromMilliseconds(300);

    private readonly IConnectionInfoMetricsBroker _broker;
    private readonly Dispatcher _dispatcher;
    private readonly IDisposable _subscription;
    private readonly DispatcherTimer _closeTimer;
    private Func<Rect> _getAnchorScreenRect;
    private Window _ownerWindow;
    private IntPtr _ownerHandle;
    private Window _popup;
    private bool _overElement;
    private bool _overPopup;
    private ConnectionInfoMetricsSnapshot _lastSnapshot;
    private bool _disposed;

    public ConnectionInfoService(IConnectionInfoMetricsBroker broker)
    {
        _broker = broker ?? throw new ArgumentNullException(nameof(broker));
        // Created by the status bar's behavior on the UI thread.
        _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        // Bound to the captured dispatcher, so its ticks run on the same thread as Apply and the
        // mouse handlers.
        _closeTimer = new DispatcherTimer(DispatcherPriority.Normal, _dispatcher) { Interval = s_closeDelay };
        _closeTimer.Tick += OnCloseTimerTick;
        PopupViewModel.PropertyChanged += OnPopupViewModelPropertyChanged;
        // Subscribing starts the broker's once-a-second reading. Background priority lets input
        // and rendering go before the view model updates.
        _subscription = _broker.Subscribe(snapshot => _dispatcher.BeginInvoke(DispatcherPriority.Background, () => Apply(snapshot)));
    }

    public ConnectionInfoViewModel PopupViewModel { get; } = new();

    public ConnectionInfoElementViewModel ElementViewModel { get; } = new();

    public void SetAnchorProvider(Func<Rect> getAnchorScreenRect) => _getAnchorScreenRect = getAnchorScreenRect;

    public void AttachOwnerWindow(Window ownerWindow)
    {
        _ownerWindow = ownerWindow;
        _ownerHandle = IntPtr.Zero;
    }

    /// <summary>
    /// The WPF owner is cleared, so only one kind of owner is ever set. A null form leaves the
    /// popup with no owner. Either owner takes effect only when the popup window is next created.
    /// </summary>
    public void AttachOwnerForm(System.Windows.Forms.Form ownerForm)
    {
        _ownerWindow = null;
        _ownerHandle = ownerForm?.Handle ?? IntPtr.Zero;
    }

    public void UpdateMetrics(
        bool connected,
        ConnectionPhase phase,
        TimeSpan estimatedDelay,
        TimeSpan connectionGreen,
        TimeSpan connectionAmber,
        IConnectionMetrics connection,
        string serverHostName)
    {
        // The resulting snapshot comes back through the subscription like the timer's readings,
        // queued to the dispatcher.
        _broker.Publish(connected, phase, estimatedDelay, connectionGreen, connectionAmber, connection, serverHostName);
    }

    public void OnElementMouseEnter()
    {
        _overElement = true;
        ShowPopup();
    }

    public void OnElementMouseLeave()
    {
        _overElement = false;
        ScheduleClose();
    }

    public void OnElementClick()
    {
        // Only pinning opens the popup here; unpinning does not hide it directly.
        PopupViewModel.IsPinned = !PopupViewModel.IsPinned;
        if (PopupViewModel.IsPinned)
        {
            ShowPopup();
        }
    }

    public void OnPopupMouseEnter()
    {
        _overPopup = true;
        _closeTimer.Stop();
    }

    public void OnPopupMouseLeave()
    {
        _overPopup = false;
        ScheduleClose();
    }

    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;
        // Snapshots already queued can still run after this, which is why Apply checks _disposed.
        _subscription.Dispose();
        _closeTimer.Stop();
        _closeTimer.Tick -= OnCloseTimerTick;
        PopupViewModel.PropertyChanged -= OnPopupViewModelPropertyChanged;
        _popup?.Close();
        _popup = null;
    }

    private void Apply(ConnectionInfoMetricsSnapshot snapshot)
    {
        if (_disposed) return;

        var previous = _lastSnapshot;
        _lastSnapshot = snapshot;
        ElementViewModel.Apply(snapshot.Status, snapshot.StatusText, snapshot.SpeedKbps, PopupViewModel.IsPinned);
        PopupViewModel.ApplySnapshot(snapshot, _broker.GetSamples(PopupViewModel.DisplayPeriod.ToTimeSpan()));

        // A line that goes down while the user works in the application shows the popup once.
        if (previous is { Status: not ConnectionInfoStatus.Disconnected }
            && snapshot.Status == ConnectionInfoStatus.Disconnected
            && ForegroundWindowHelper.IsCurrentProcessForeground())
        {
            ShowPopup();
            // The popup then hides after the close delay unless the pointer is over the element or
            // the popup, or it is pinned.
            ScheduleClose();
        }
    }

    private void OnPopupViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ConnectionInfoViewModel.IsPinned))
        {
            ElementViewModel.IsPinned = PopupViewModel.IsPinned;
            if (!PopupViewModel.IsPinned) ScheduleClose();
        }
        else if (e.PropertyName == nameof(ConnectionInfoViewModel.DisplayPeriod) && _lastSnapshot != null)
        {
            // A new display period redraws the last snapshot at once, with the kept samples for
            // that period, without waiting for the next publish.
            PopupViewModel.ApplySnapshot(_lastSnapshot, _broker.GetSamples(PopupViewModel.DisplayPeriod.ToTimeSpan()));
        }
    }

    private void ShowPopup()
    {
        if (_disposed) return;
        // Stopping the timer keeps a pending close from hiding the popup that is being shown
        // again.
        _closeTimer.Stop();

        if (_popup == null)
        {
            _popup = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Width = 350,
                Height = 400,
                Content = new ConnectionInfoView { DataContext = PopupViewModel, ShowPin = true }
            };
            _popup.MouseEnter += (_, _) => OnPopupMouseEnter();
            _popup.MouseLeave += (_, _) => OnPopupMouseLeave();
            // Hide keeps the window for reuse; only a real close makes the next show build a new
            // one.
            _popup.Closed += (_, _) => _popup = null;
            if (_ownerWindow != null)
            {
                _popup.Owner = _ownerWindow;
            }
            else if (_ownerHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(_popup).Owner = _ownerHandle;
            }
        }

        if (!_popup.IsVisible)
        {
            // Shown before placement, because the popup's composition target, and with it the
            // device transform, exists only once it is shown.
            _popup.Show();
        }

        // The anchor is read at each placement so the popup follows the element; it opens above
        // it. The anchor is in device pixels (empty before the element loads), the window in
        // device-independent units.
        var anchor = _getAnchorScreenRect?.Invoke() ?? Rect.Empty;
        if (!anchor.IsEmpty)
        {
            var fromDevice = PresentationSource.FromVisual(_popup)?.CompositionTarget?.TransformFromDevice;
            var topLeft = fromDevice?.Transform(anchor.TopLeft) ?? anchor.TopLeft;
            _popup.Left = topLeft.X;
            // For example, at 150% scaling an anchor top-left of (300, 1500) px becomes (200,
            // 1000), and with a Height of 400 the popup's top is 600.
            _popup.Top = topLeft.Y - _popup.Height;
        }
    }

    private void ScheduleClose()
    {
        if (_popup == null || PopupViewModel.IsPinned) return;
        _closeTimer.Stop();
        // Stop then Start restarts the full delay on each leave.
        _closeTimer.Start();
    }

    private void OnCloseTimerTick(object sender, EventArgs e)
    {
        _closeTimer.Stop();
        // The tick checks again, since the pointer may have come back or the popup been pinned
        // during the delay.
        if (_overElement || _overPopup || PopupViewModel.IsPinned) return;
        _popup?.Hide();
    }
}
