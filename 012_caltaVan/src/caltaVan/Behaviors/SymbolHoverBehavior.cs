/*
 * Reports pointer hovers over a symbol-bearing element to an ISymbolHoverPopupService, passing the
 * Symbol, the pointer's screen position and the source window. Enter, move and wheel events call
 * TryShow, and leave tells the service the pointer has left. A single static DispatcherTimer
 * shared by all instances re-runs TryShow every 400 ms for whichever instance last received enter
 * or move, so a Symbol change under a still pointer still reaches the service.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;
using caltaVan.Core.SymbolHoverPopup;

namespace caltaVan.Behaviors;

public class SymbolHoverBehavior : Behavior<FrameworkElement>
{
    public static readonly DependencyProperty SymbolHoverSourceProperty = DependencyProperty.Register(
        nameof(SymbolHoverSource),
        typeof(SymbolHoverSourceWindow),
        typeof(SymbolHoverBehavior),
        new PropertyMetadata(SymbolHoverSourceWindow.Unknown));

    public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register(
        nameof(Symbol),
        typeof(string),
        typeof(SymbolHoverBehavior),
        new PropertyMetadata(null));

    public SymbolHoverSourceWindow SymbolHoverSource
    {
        get => (SymbolHoverSourceWindow)GetValue(SymbolHoverSourceProperty);
        set => SetValue(SymbolHoverSourceProperty, value);
    }

    public string Symbol
    {
        get => (string)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    /// <summary>
    /// Guards TryShow calls queued on the dispatcher or fired by the shared timer that run after
    /// detaching.
    /// </summary>
    private bool IsAttached { get; set; }
    private const int ContentCheckIntervalMs = 400;
    /// <summary>
    /// Static state shared by every instance: the one instance the timer polls, and the timer
    /// itself, created on first use and never released here.
    /// </summary>
    private static SymbolHoverBehavior _activeHover;
    private static DispatcherTimer _sharedContentCheckTimer;
    /// <summary>
    /// Resolved once per behavior instance when it is constructed.
    /// </summary>
    private readonly ISymbolHoverPopupService _service = ServicesUtils.ServiceForView<ISymbolHoverPopupService>();

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.MouseEnter += OnMouseEnter;
        AssociatedObject.MouseMove += OnMouseMove;
        AssociatedObject.MouseLeave += OnMouseLeave;
        AssociatedObject.PreviewMouseWheel += OnPreviewMouseWheel;
        IsAttached = true;
    }

    protected override void OnDetaching()
    {
        IsAttached = false;
        AssociatedObject.MouseEnter -= OnMouseEnter;
        AssociatedObject.MouseMove -= OnMouseMove;
        AssociatedObject.MouseLeave -= OnMouseLeave;
        AssociatedObject.PreviewMouseWheel -= OnPreviewMouseWheel;
        DeactivateContentCheck();
        base.OnDetaching();
    }

    private void OnMouseEnter(object sender, MouseEventArgs e)
    {
        ActivateContentCheck();
        TryShow();
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        ActivateContentCheck();
        TryShow();
    }

    private void OnMouseLeave(object sender, MouseEventArgs e)
    {
        DeactivateContentCheck();
        _service.OnLeaveSymbol();
    }

    private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // Content can change under a stationary pointer while the list is scrolling.
        AssociatedObject?.Dispatcher.BeginInvoke(TryShow, DispatcherPriority.Input);
    }

    private void TryShow()
    {
        if (!IsAttached)
        {
            return;
        }

        // A blank symbol and a pointer no longer over the element are both reported as leaving,
        // instead of as a hover.
        if (string.IsNullOrWhiteSpace(Symbol) || !AssociatedObject.IsMouseOver)
        {
            _service.OnLeaveSymbol();
            return;
        }

        var local = Mouse.GetPosition(AssociatedObject);
        // Mouse.GetPosition is relative to the element; PointToScreen converts it to the screen
        // coordinates the service receives.
        var screen = AssociatedObject.PointToScreen(local);
        _service.OnHoverSymbol(Symbol, screen.X, screen.Y, SymbolHoverSource);
    }

    private void ActivateContentCheck()
    {
        _activeHover = this;
        EnsureSharedContentCheckTimer();
        _sharedContentCheckTimer.Start();
    }

    private void DeactivateContentCheck()
    {
        // A leave from an element that is no longer the active one must not stop the timer that a
        // newer element started.
        if (!ReferenceEquals(_activeHover, this))
        {
            return;
        }

        _activeHover = null;
        _sharedContentCheckTimer?.Stop();
    }

    private static void EnsureSharedContentCheckTimer()
    {
        if (_sharedContentCheckTimer != null)
        {
            return;
        }

        _sharedContentCheckTimer = new DispatcherTimer(DispatcherPriority.Background)
        {
            Interval = TimeSpan.FromMilliseconds(ContentCheckIntervalMs),
        };
        _sharedContentCheckTimer.Tick += OnSharedContentCheckTick;
    }

    private static void OnSharedContentCheckTick(object sender, EventArgs e)
    {
        var hover = _activeHover;
        if (hover == null || !hover.IsAttached)
        {
            // Polling stops once the active instance is gone or detached; the next enter or move
            // starts it again.
            _sharedContentCheckTimer?.Stop();
            _activeHover = null;
            return;
        }

        // The timer keeps ticking while the pointer is off the element; only the check above or
        // DeactivateContentCheck stops it.
        if (!hover.AssociatedObject.IsMouseOver)
        {
            return;
        }

        hover.TryShow();
    }
}
