/*
 * Hosts a chart model in a WPF user control. A two-row grid puts a Skia-backed drawing surface
 * above a horizontal scroll bar, and the control implements IChartControl so the model can read
 * surface size, modifier keys, cursor and pointer position. Mouse, wheel and key events on the
 * surface are rounded to chart points and passed to the model's manipulation, drawing and
 * cursor-data methods. Repaints take two paths: forced invalidations go straight to the surface,
 * while non-forced ones only mark the model dirty. A background timer, started on Load, applies
 * the model's pending updates and requests a repaint every tick. The stored last mouse position
 * and the in-control flag let cursor logic keep working when the mouse device cannot be read.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CybeVio.Attribute;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Extensions;
using CybeVio.Interfaces;
using CybeVio.Skia;
using Sessions;

namespace CybeVio.WpfControl
{
    /// <summary>WPF chart: Skia surface + <see cref="WpfChartScrollBar"/> at bottom.</summary>
    public class WpfChart : UserControl, IChartControl
    {
        /// <summary>
        /// Tick interval of the redraw timer, so the model's queued updates are applied at most ten
        /// times a second.
        /// </summary>
        private const int RedrawTimerIntervalMs = 100;

        private readonly Grid _root;
        private readonly WpfChartSurface _surface;
        private readonly ScrollBar _scrollBarControl;
        private readonly WpfChartScrollBar _scrollBar;
        private readonly DispatcherTimer _redrawTimer;
        /// <summary>
        /// Last pointer position relative to the surface; returned as a fallback whenever
        /// Mouse.GetPosition throws.
        /// </summary>
        private Point _lastMousePosition;
        /// <summary>
        /// Set by enter, move, press and cursor sync, and cleared on leave. It lets pointer-over
        /// checks succeed without hit testing, and it decides whether ApplyCursor sets the
        /// application-wide override cursor.
        /// </summary>
        private bool _mouseInControl;
        private bool _isLeftMouseDown;
        private ChartCursor _currentCursor;
        private readonly caltaVan.UI.CybeVio.ChartOrderReplacement _orderReplacement;
        /// <summary>
        /// Surface pixel size reported through NotifySurfaceSize and exposed as IChartControl.Width
        /// and Height; it stays 320x240 until the surface reports a size.
        /// </summary>
        private int _canvasWidth = 320;
        private int _canvasHeight = 240;

        public WpfChart()
            : this(null)
        {
        }

        public WpfChart(ChartModel model)
        {
            _root = new Grid();
            // Row 0 takes all remaining height for the surface and row 1 sizes to the scroll bar,
            // so collapsing the bar hands its space to the chart.
            _root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            _root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            _surface = new WpfChartSurface(this) { ForceCursor = true };
            Grid.SetRow(_surface, 0);
            _root.Children.Add(_surface);

            _scrollBarControl = new ScrollBar { Orientation = Orientation.Horizontal };
            _scrollBarControl.Visibility = Visibility.Visible;
            Grid.SetRow(_scrollBarControl, 1);
            _root.Children.Add(_scrollBarControl);

            _scrollBar = new WpfChartScrollBar(_scrollBarControl);
            // On each scroll value change the model reacts first and a forced repaint follows, so
            // the redraw sees the model's updated state.
            _scrollBar.SetOnValueChanged((sender, e) =>
            {
                Model?.UpdateFromScroll(sender, e);
                Invalidate();
            });

            // Background priority queues ticks behind input and layout work on the dispatcher.
            _redrawTimer = new DispatcherTimer(DispatcherPriority.Background)
            {
                Interval = TimeSpan.FromMilliseconds(RedrawTimerIntervalMs),
            };
            _redrawTimer.Tick += OnNeedRedraw;

            Content = _root;
            Focusable = true;
            ClipToBounds = true;

            // A null argument is replaced by a new model, and Model has a private setter assigned
            // only here, so it is non-null after construction; Control is the model's
            // back-reference to this control.
            Model = model ?? new ChartModel();
            Model.Control = this;
            _orderReplacement = new caltaVan.UI.CybeVio.ChartOrderReplacement(this);
            Model.ScreenScale = 1.0;
            Model.TitleRowHeightShrinkPx = 4;
            Model.TitleVerticalOffsetPx = 2;

            // Default session data; callers can replace it through the public setter.
            SessionTimeData = global::Sessions.SessionTimeData.Default;

            // The timer runs only between Loaded and Unloaded, so no redraw ticks occur while the
            // control is out of the visual tree.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            SizeChanged += OnSizeChanged;

            _surface.MouseDown += OnSurfaceMouseDown;
            _surface.MouseMove += OnSurfaceMouseMove;
            _surface.MouseUp += OnSurfaceMouseUp;
            _surface.MouseLeave += OnSurfaceMouseLeave;
            _surface.MouseEnter += OnSurfaceMouseEnter;
            _surface.MouseWheel += OnSurfaceMouseWheel;
            _surface.LostMouseCapture += OnSurfaceLostMouseCapture;
            PreviewKeyDown += OnChartPreviewKeyDown;
        }

        public ChartModel Model { get; private set; }
        public BaseUtils.Interfaces.IChartScrollBar ScrollBar => _scrollBar;
        public ISessionTimeData SessionTimeData { get; set; }

        /// <summary>
        /// Explicit interface members give the model the surface's integer pixel size rather than
        /// the UserControl's own double Width and Height, which would include the scroll bar row.
        /// </summary>
        int IChartControl.Width => _canvasWidth;
        int IChartControl.Height => _canvasHeight;

        public bool IsLeftMouseDown => _isLeftMouseDown;

        /// <summary>
        /// True only when the pointer counts as over the surface and its rounded position lies
        /// inside the last reported canvas size. For example, with a 320-wide canvas, x = 319.6
        /// rounds to 320 and is outside.
        /// </summary>
        public bool MouseWithinBounds
        {
            get
            {
                if (!IsPointerOverChartSurface())
                    return false;

                var p = ToChartPoint(GetSurfaceMousePosition());
                return p.X >= 0 && p.Y >= 0 && p.X < _canvasWidth && p.Y < _canvasHeight;
            }
        }

        /// <summary>
        /// Stricter than MouseWithinBounds: the rounded point must fall inside at least one band's
        /// ChartBounds, so any area not covered by a band reports false.
        /// </summary>
        public bool MouseWithinBoundsCrossHair
        {
            get
            {
                if (!IsPointerOverChartSurface() || Model?.ChartBands == null)
                    return false;
                var point = ToChartPoint(GetSurfaceMousePosition());
                foreach (var band in Model.ChartBands)
                    if (band.ChartBounds.Contains(point.X, point.Y))
                        return true;
                return false;
            }
        }

        public bool BottomPanelVisible
        {
            get => _scrollBarControl.Visibility == Visibility.Visible;
            set => _scrollBarControl.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Retained for API compatibility; scroll strip height is handled by WPF layout.</summary>
        public int BottomPanelHeight
        {
            // The getter reports 0 regardless of the height set, while the setter still gives the
            // scroll bar an explicit height, clamping negative values to 0.
            get => 0;
            set => _scrollBarControl.Height = Math.Max(0, value);
        }

        public bool HasScrollbar => true;

        /// <summary>
        /// The model sees the control as visible only when WPF reports it visible and it has
        /// finished loading.
        /// </summary>
        bool IChartControl.Visible => IsVisible && IsLoaded;

        public bool IsShiftPressed => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
        public bool IsControlPressed => (Keyboard.Modifiers & ModifierKeys.Control) != 0;
        public bool IsAltPressed => (Keyboard.Modifiers & ModifierKeys.Alt) != 0;

        public ChartCursor CurrentCursor
        {
            get => _currentCursor;
            set
            {
                // An unchanged value skips ApplyCursor, so the WPF cursor and OverrideCursor are
                // not reassigned on every mouse move; paths that must reassert the cursor call
                // ApplyCursor directly.
                if (_currentCursor == value)
                    return;
                _currentCursor = value;
                ApplyCursor(value);
            }
        }

        public event EventHandler ContextMenuRequested;

        /// <summary>
        /// Live pointer position in rounded chart coordinates, or the last stored position when the
        /// device cannot be read.
        /// </summary>
        public ChartPoint Position => ToChartPoint(GetSurfaceMousePosition());

        public CybeVio.ChartControl.Renderer.IImage CreateImage(byte[] data)
        {
            var image = new SkiaImageHandler();
            image.InflateImage(data);
            return image;
        }

        public void Invalidate()
        {
            Invalidate(true);
        }

        public void Invalidate(bool force)
        {
            // Off the UI thread, the call is re-queued with BeginInvoke and returns before any
            // repaint is requested.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => Invalidate(force)));
                return;
            }

            // Forced calls ask the surface to repaint now; non-forced calls only set Model.Dirty,
            // and the timer requests a repaint on its next tick.
            if (force)
                _surface.RequestInvalidate(true);
            else if (Model != null && !Model.IsDisposed)
                Model.Dirty = true;
        }

        /// <summary>Runs work on the WPF dispatcher thread.</summary>
        public void InvokeOnDispatcher(Action action)
        {
            // A null action is ignored; on the UI thread the action runs synchronously, otherwise
            // it is queued without waiting.
            if (action == null)
                return;
            if (Dispatcher.CheckAccess())
                action();
            else
                Dispatcher.BeginInvoke(action);
        }

        public void ChartUpdate(ValuesSet sender, bool updateNow, bool newBar, bool output)
        {
            Model?.ChartUpdate(sender, updateNow, newBar, output);
        }

        public void ChartChanged()
        {
            Model?.ChartChanged();
        }

        internal void NotifySurfaceSize(int width, int height)
        {
            // The size is stored every time, but the model work runs only when it differs from the
            // previous size. For example, 800x600 reported twice triggers one recalculation:
            // bounds adjustment, then band heights, then resize handling, in that order.
            bool changed = width != _canvasWidth || height != _canvasHeight;
            _canvasWidth = width;
            _canvasHeight = height;
            if (!changed || Model == null || Model.IsDisposed)
                return;

            Model.AdjustChartBounds();
            Model.RecalculateBandHeights();
            Model.OnResize();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example after re-parenting, so the
            // back-reference is restored each time.
            Model.Control = this;
            // Do not treat layout as pointer-in-control; wait for Enter/MouseOver.
            if (_surface.IsMouseOver)
                _mouseInControl = true;
            // The guard keeps a repeated Loaded from restarting a timer that is already running.
            if (!_redrawTimer.IsEnabled)
                _redrawTimer.Start();
            Invalidate(true);
        }

        private void OnNeedRedraw(object sender, EventArgs e)
        {
            // Each tick while loaded and not disposed applies the model's pending updates and then
            // forces a surface repaint.
            if (Model == null || Model.IsDisposed || !IsLoaded)
                return;
            Model.PerformUpdates();
            _surface.RequestInvalidate(true);
        }

        /// <summary>
        /// Call after initial history/data is attached. Re-arms crosshair + cursor once bands have real sizes.
        /// </summary>
        public void EnsureCrosshairAfterDataReady()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(EnsureCrosshairAfterDataReady));
                return;
            }

            EnableCrosshairDefaults();
            SyncCursorFromMouse();
            Invalidate();

            // The same steps run again at ContextIdle priority, which comes after pending layout
            // and rendering, so this pass sees the sizes that layout produced.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                EnableCrosshairDefaults();
                SyncCursorFromMouse();
                Invalidate();
            }), DispatcherPriority.ContextIdle);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A size change only repaints; band bounds are recalculated when the surface calls
            // NotifySurfaceSize.
            Invalidate();
        }

        private ChartPoint ToChartPoint(Point p)
        {
            // Math.Round uses banker's rounding by default, so 10.5 becomes 10 and 11.5 becomes
            // 12.
            return new ChartPoint((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }

        private void EnableCrosshairDefaults()
        {
            // The global crosshair flag is set even when there is no usable model.
            ChartControlConsts.CrossHairCursor = true;
            if (Model == null || Model.IsDisposed)
                return;

            // An active drawing mode is left alone; any other mode is reset to Normal.
            if (Model.CurrentMode != ChartUserMode.Drawing)
                Model.CurrentMode = ChartUserMode.Normal;

            var showCross = Model.Profile?.AllAttributes?.ShowCursorCross;
            // The profile's cursor-cross attribute is switched on only if it exists and is
            // currently off.
            if (showCross != null && !showCross.Value)
                showCross.Value = true;

            Model.ScreenScale = 1.0;
        }

        private void SyncCursorFromMouse()
        {
            if (Model == null || Model.IsDisposed)
                return;

            Point pos;
            // Nothing changes unless the pointer can be read and lies within the surface's
            // rendered size, so a pointer elsewhere does not set _mouseInControl.
            if (!TryGetSurfaceMousePosition(out pos) || !IsPositionOverSurface(pos))
                return;

            _mouseInControl = true;
            _lastMousePosition = pos;
            var point = ToChartPoint(pos);
            Model.UpdateCursorData(point.X, point.Y);
            UpdateHoverCursor(point);
        }

        private Point GetSurfaceMousePosition()
        {
            Point pos;
            if (TryGetSurfaceMousePosition(out pos))
                return pos;
            return _lastMousePosition;
        }

        private bool TryGetSurfaceMousePosition(out Point pos)
        {
            // When reading the device throws, the method returns false and hands back the last
            // stored position.
            try
            {
                pos = Mouse.GetPosition(_surface);
                return true;
            }
            catch (Exception)
            {
                // No actual mouse device (RDP, stubbed input, etc.).
                pos = _lastMousePosition;
                return false;
            }
        }

        private bool IsPointerOverChartSurface()
        {
            // The cheap flags are checked first. The pointer is then read only when the surface is
            // loaded and has a rendered size; before layout, when ActualWidth is 0, the result is
            // false.
            if (_mouseInControl || _surface.IsMouseOver)
                return true;
            if (!_surface.IsLoaded || _surface.ActualWidth <= 0 || _surface.ActualHeight <= 0)
                return false;
            Point pos;
            return TryGetSurfaceMousePosition(out pos) && IsPositionOverSurface(pos);
        }

        private bool IsPositionOverSurface(Point pos)
        {
            // Edges are inclusive, so x == ActualWidth counts as over the surface, while
            // MouseWithinBounds rejects x == canvas width.
            return pos.X >= 0 && pos.Y >= 0 &&
                   _surface.ActualWidth > 0 && _surface.ActualHeight > 0 &&
                   pos.X <= _surface.ActualWidth && pos.Y <= _surface.ActualHeight;
        }

        private ManipulationMode BuildMouseMode(MouseButtonEventArgs e)
        {
            // Merges the button that changed with buttons still held and the keyboard modifiers.
            // For example, a right press while left is held and Shift is down gives Left | Right |
            // Shift.
            var mode = ManipulationMode.None;
            if (e.ChangedButton == MouseButton.Left || e.LeftButton == MouseButtonState.Pressed)
                mode |= ManipulationMode.Left;
            if (e.ChangedButton == MouseButton.Right || e.RightButton == MouseButtonState.Pressed)
                mode |= ManipulationMode.Right;
            if (e.ChangedButton == MouseButton.Middle || e.MiddleButton == MouseButtonState.Pressed)
                mode |= ManipulationMode.Middle;
            if (IsShiftPressed)
                mode |= ManipulationMode.Shift;
            if (IsControlPressed)
                mode |= ManipulationMode.Control;
            if (IsAltPressed)
                mode |= ManipulationMode.Alt;
            return mode;
        }

        private void OnSurfaceMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focus lets the Delete and Escape handling receive keys. Capture keeps move and up
            // events arriving while a drag leaves the surface.
            _surface.Focus();
            _surface.CaptureMouse();
            _mouseInControl = true;
            _lastMousePosition = e.GetPosition(_surface);

            if (e.ChangedButton == MouseButton.Left)
                _isLeftMouseDown = true;

            // A double click opens properties only for the left button, and any double click is
            // consumed without starting a manipulation.
            if (e.ClickCount > 1)
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    var point = ToChartPoint(_lastMousePosition);
                    Model.UpdateCursorData(point.X, point.Y);
                    Model.RaiseOpenProperties();
                    Invalidate(true);
                }
                e.Handled = true;
                return;
            }

            var chartPoint = ToChartPoint(_lastMousePosition);
            var mode = BuildMouseMode(e);
            // Every single press starts a manipulation with all actions allowed; in Drawing mode a
            // left press also goes to HandleDrawingClick at the same point.
            Model.StartManipulation(chartPoint, mode, ManipulationAllowedActions.All);
            if (e.ChangedButton == MouseButton.Left && Model.CurrentMode == ChartUserMode.Drawing)
                Model.HandleDrawingClick(chartPoint);
            Model.UpdateCursorData(chartPoint.X, chartPoint.Y);
            Invalidate(true);
            e.Handled = true;
        }

        private void OnSurfaceMouseMove(object sender, MouseEventArgs e)
        {
            _mouseInControl = true;
            _lastMousePosition = e.GetPosition(_surface);
            var point = ToChartPoint(_lastMousePosition);

            // The branches are exclusive: drawing preview when a drawing object exists,
            // manipulation while a button is held, otherwise hover tracking.
            if (Model.CurrentMode == ChartUserMode.Drawing && Model.DrawingObj != null)
            {
                Model.PreviewDrawingPivot(point);
                // ApplyCursor is called directly because the CurrentCursor setter would skip an
                // unchanged value.
                ApplyCursor(_currentCursor);
            }
            else if (_isLeftMouseDown || e.LeftButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
            {
                // Unlike BuildMouseMode, only pressed states are used, because a move has no
                // changed button.
                var mode = ManipulationMode.None;
                if (e.LeftButton == MouseButtonState.Pressed)
                    mode |= ManipulationMode.Left;
                if (e.RightButton == MouseButtonState.Pressed)
                    mode |= ManipulationMode.Right;
                if (e.MiddleButton == MouseButtonState.Pressed)
                    mode |= ManipulationMode.Middle;
                if (IsShiftPressed)
                    mode |= ManipulationMode.Shift;
                if (IsControlPressed)
                    mode |= ManipulationMode.Control;
                if (IsAltPressed)
                    mode |= ManipulationMode.Alt;

                // A held button with no active manipulation changes nothing here apart from the
                // dirty flag set below.
                if (Model.IsManipulating())
                    Model.HandleManipulation(point, mode, 0);
            }
            else
            {
                Model.UpdateCursorData(point.X, point.Y);
                UpdateHoverCursor(point);
            }

            // The non-forced invalidate only marks the model dirty, so moves are repainted at the
            // timer's pace.
            Invalidate(false);
        }

        private void OnSurfaceMouseUp(object sender, MouseButtonEventArgs e)
        {
            _lastMousePosition = e.GetPosition(_surface);
            var point = ToChartPoint(_lastMousePosition);

            if (e.ChangedButton == MouseButton.Left)
                _isLeftMouseDown = false;

            // Computed before EndManipulation, while HasManipulated still reflects the press. A
            // right click without a drag requests the menu; a right drag does not.
            bool showContextMenu = e.ChangedButton == MouseButton.Right && Model?.IsDisposed == false && !Model.HasManipulated();

            if (Model.IsManipulating())
                Model.EndManipulation();

            if (e.ChangedButton == MouseButton.Left)
                Model.CompleteDrawingPivotOnMouseUp(point);

            Model.RestartDrawingIfRequested();

            // Capture is kept while the left flag is still set or the right button is still
            // pressed.
            if (!_isLeftMouseDown && e.RightButton != MouseButtonState.Pressed)
                _surface.ReleaseMouseCapture();

            UpdateHoverCursor(point);
            Invalidate(true);
            e.Handled = true;

            // The event is raised last, after capture release and the repaint request.
            if (showContextMenu)
                ContextMenuRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnChartPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Model == null || Model.IsDisposed)
                return;

            if (e.Key == Key.Delete)
            {
                // Delete is consumed only when the model actually removed an object; otherwise the
                // key keeps routing.
                if (Model.TryDeleteSelectedObject())
                {
                    Invalidate(true);
                    e.Handled = true;
                }
                return;
            }

            // Keys other than Delete and Escape pass through untouched.
            if (e.Key != Key.Escape)
                return;

            Model.MultiDrawingOn = false;
            if (Model.IsManipulatingWithZoomToRectangle())
                Model.CancelZoomRectangleManipulation();
            // Escape unselects the drawing object, except when one is being created outside
            // Drawing mode.
            if (Model.DrawingObjectStatus != DrawingObjectStatus.Creation || Model.CurrentMode == ChartUserMode.Drawing)
            {
                Model.UnselectDrawingObject();
            }
            Invalidate(true);
            e.Handled = true;
        }

        private void OnSurfaceLostMouseCapture(object sender, MouseEventArgs e)
        {
            // Capture can be lost without a mouse up. Clearing the left flag and ending any
            // manipulation keeps a drag from staying active.
            _isLeftMouseDown = false;
            if (Model.IsManipulating())
                Model.EndManipulation();
            if (_mouseInControl)
                UpdateHoverCursor(ToChartPoint(GetSurfaceMousePosition()));
        }

        private void OnSurfaceMouseEnter(object sender, MouseEventArgs e)
        {
            _mouseInControl = true;
            _lastMousePosition = e.GetPosition(_surface);
            var point = ToChartPoint(_lastMousePosition);
            Model.UpdateCursorData(point.X, point.Y);
            UpdateHoverCursor(point);
            Invalidate();
        }

        private void OnSurfaceMouseLeave(object sender, MouseEventArgs e)
        {
            _mouseInControl = false;
            // In Drawing mode the drawing cursor is kept when the pointer leaves.
            if (Model?.CurrentMode != ChartUserMode.Drawing)
                CurrentCursor = ChartCursor.Standard;
            Mouse.OverrideCursor = null;
            Invalidate();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Clearing OverrideCursor here keeps an application-wide cursor from outliving the
            // control.
            _redrawTimer.Stop();
            Mouse.OverrideCursor = null;
        }

        private void OnSurfaceMouseWheel(object sender, MouseWheelEventArgs e)
        {
            _lastMousePosition = e.GetPosition(_surface);
            var point = ToChartPoint(_lastMousePosition);
            // A wheel step normally runs as its own zoom-only start, handle and end. If a
            // manipulation is already running, the delta is fed into it and it is left open.
            var wasManipulating = Model.IsManipulating();
            if (!wasManipulating)
                Model.StartManipulation(point, ManipulationMode.Wheel, ManipulationAllowedActions.ZoomIn | ManipulationAllowedActions.ZoomOut);
            Model.HandleManipulation(point, ManipulationMode.Wheel, e.Delta);
            if (!wasManipulating)
                Model.EndManipulation();
            Invalidate();
            e.Handled = true;
        }

        private void UpdateHoverCursor(ChartPoint point)
        {
            // Precedence: Drawing mode reasserts its cursor; an active manipulation keeps whatever
            // cursor it set; otherwise the hit part decides, and a point on a drawn order's text
            // location overrides that with Hand.
            if (Model == null || Model.IsDisposed)
                return;

            if (Model.CurrentMode == ChartUserMode.Drawing)
            {
                ApplyCursor(_currentCursor);
                return;
            }

            if (Model.IsManipulating())
                return;

            var hit = Model.GetChartPart(point, false);
            if (hit == null)
                return;

            if (hit.Part == ChartPart.Divider)
            {
                var band = hit.Obj as ChartBand;
                // A divider whose band has no Next shows the standard cursor instead of a split
                // cursor.
                CurrentCursor = band?.Next != null
                    ? ChartCursor.HorizontalSplit
                    : ChartCursor.Standard;
            }
            else
            {
                CurrentCursor = hit.Obj != null ? hit.Cursor : ChartCursor.Standard;
            }

            // The hit test uses the profile's tolerance, so points near the text also count.
            var orderInsert = Model.DrawnOrders?.FirstOrDefault(x => x.TextLocation.Contains(point, Model.Profile.Tolerance));
            if (orderInsert != null)
                CurrentCursor = ChartCursor.Hand;

            ApplyCursor(_currentCursor);
        }

        private void ApplyCursor(ChartCursor cursor)
        {
            // Values not listed here, including Standard, go to the drawing-cursor table, which
            // returns Arrow for anything that is not a drawing tool.
            var wpfCursor = cursor switch
            {
                ChartCursor.Hand or ChartCursor.HoverLine or ChartCursor.OtherObject or ChartCursor.Button => Cursors.Hand,
                ChartCursor.Move => Cursors.SizeAll,
                ChartCursor.HorizontalSplit or ChartCursor.Scale => Cursors.SizeNS,
                ChartCursor.VerticalSplit => Cursors.SizeWE,
                ChartCursor.Crosshair => Cursors.Cross,
                _ => WpfChartCursors.ForDrawing(cursor)
            };
            // The cursor is set on both the surface and the host control.
            _surface.Cursor = wpfCursor;
            Cursor = wpfCursor;
            // Keep standard cursor outside the host; OverrideCursor applies application-wide.
            Mouse.OverrideCursor = _mouseInControl && wpfCursor != Cursors.Arrow ? wpfCursor : null;
        }
    }

}
