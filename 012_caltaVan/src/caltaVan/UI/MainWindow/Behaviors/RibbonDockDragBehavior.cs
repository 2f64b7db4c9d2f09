/*
 * Runs the drag session that turns a ribbon drag into a floating placeholder panel inside the
 * DockLayoutManager. TryBeginDrag creates the placeholder through NativeFloatFactory, records the
 * grab offset within its float group, hooks window and manager events and starts a 16 ms poll.
 * Each poll either moves the group with the cursor and refreshes dock hints over another unlocked
 * float group, or, once the left button is up, finishes the drop. FinishDrop docks into the hinted
 * group, then CompleteSession asks MainViewModel for a view for the payload key and materializes
 * the placeholder with it. Escape, release over the ribbon and every failure end in
 * EndSession(true), which cancels the placeholder.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Layout.Core;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Component;
using caltaVan.ViewModels;
using caltaVan.ViewModels.Ribbon;

namespace caltaVan.UI.MainWindow.Behaviors;

public sealed class RibbonDockDragBehavior : AbstractDisposableBehavior<DockLayoutManager>
{
	private NativeFloatFactory? _floatFactory;
	private MainViewModel? _viewModel;
	private FrameworkElement? _ribbon;
	private Window? _window;
	private LayoutPanel? _placeholder;
	private bool _sessionActive;
	private bool _cancelRequested;
	/// <summary>
	/// Guards CompleteSession against re-entry, for example when materializing raises
	/// DockOperationCompleted while it is still running.
	/// </summary>
	private bool _completing;
	/// <summary>
	/// Pointer offset from the group's FloatLocation at drag start: a press at (300,200) with the
	/// group at (280,190) gives (20,10), so a later pointer at (500,400) places the group at
	/// (480,390).
	/// </summary>
	private Point _manualOffsetInFloat;
	private RibbonDockHintOverlay? _hintOverlay;
	/// <summary>
	/// Last target and zone found by UpdateDockHints; FinishDrop docks with them.
	/// </summary>
	private FloatGroup? _hintTargetGroup;
	private DockType? _hintDockType;
	private DispatcherTimer? _dragPollTimer;

	public void Configure(NativeFloatFactory floatFactory, MainViewModel viewModel, FrameworkElement ribbon)
	{
		_floatFactory = floatFactory ?? throw new ArgumentNullException(nameof(floatFactory));
		_viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
		_ribbon = ribbon ?? throw new ArgumentNullException(nameof(ribbon));
	}

	public bool IsSessionActive => _sessionActive;

	public bool TryBeginDrag(RibbonComponentDragPayload payload, Point screenPoint)
	{
		// Returning false when a session is running or Configure has not run lets the caller fall
		// back to DoDragDrop.
		if (_sessionActive || _floatFactory == null || _viewModel == null || AssociatedObject == null)
			return false;

		var managerPoint = AssociatedObject.PointFromScreen(screenPoint);
		_placeholder = _floatFactory.BeginRibbonDragPlaceholder(payload, managerPoint);
		_sessionActive = true;
		_cancelRequested = false;
		_completing = false;
		_hintTargetGroup = null;
		_hintDockType = null;

		var group = DockFloatNavigator.FindFloatGroup(_placeholder);
		if (group != null)
			_manualOffsetInFloat = new Point(managerPoint.X - group.FloatLocation.X, managerPoint.Y - group.FloatLocation.Y);

		AttachSessionHandlers();
		EnsureHintOverlay();
		StartDragPoll();
		// An immediate poll at Loaded priority moves the placeholder to the pointer without
		// waiting for the first timer tick.
		AssociatedObject.Dispatcher.BeginInvoke(new Action(PollDrag), DispatcherPriority.Loaded);
		return true;
	}

	protected override void OnAttach()
	{
		AssociatedObject!.AllowDrop = true;
		AssociatedObject.DragOver += OnDragOver;
		AssociatedObject.Drop += OnDrop;
	}

	protected override void OnDispose()
	{
		var manager = AssociatedObject;
		if (manager != null)
		{
			manager.DragOver -= OnDragOver;
			manager.Drop -= OnDrop;
		}

		EndSession(true);
	}

	private void AttachSessionHandlers()
	{
		var manager = AssociatedObject!;
		manager.DockItemEndDocking += OnDockItemEndDocking;
		manager.DockOperationCompleted += OnDockOperationCompleted;
		_window = Window.GetWindow(manager);
		if (_window != null)
		{
			_window.PreviewKeyDown += OnPreviewKeyDown;
			_window.PreviewMouseMove += OnPreviewMouseMove;
			_window.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
		}
	}

	private void DetachSessionHandlers()
	{
		var manager = AssociatedObject;
		if (manager != null)
		{
			manager.DockItemEndDocking -= OnDockItemEndDocking;
			manager.DockOperationCompleted -= OnDockOperationCompleted;
		}

		if (_window != null)
		{
			_window.PreviewKeyDown -= OnPreviewKeyDown;
			_window.PreviewMouseMove -= OnPreviewMouseMove;
			_window.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
			_window = null;
		}
	}

	private void OnPreviewMouseMove(object sender, MouseEventArgs e)
	{
		if (!_sessionActive || e.LeftButton != MouseButtonState.Pressed)
			return;

		PollDrag();
	}

	private void StartDragPoll()
	{
		// The timer is created once and reused; removing Tick before adding it keeps a restarted
		// timer from calling the handler twice.
		_dragPollTimer ??= new DispatcherTimer(DispatcherPriority.Input) { Interval = TimeSpan.FromMilliseconds(16) };
		_dragPollTimer.Tick -= OnDragPollTick;
		_dragPollTimer.Tick += OnDragPollTick;
		_dragPollTimer.Start();
	}

	private void StopDragPoll()
	{
		if (_dragPollTimer == null)
			return;
		_dragPollTimer.Stop();
		_dragPollTimer.Tick -= OnDragPollTick;
	}

	private void OnDragPollTick(object? sender, EventArgs e)
	{
		PollDrag();
	}

	private void PollDrag()
	{
		if (!_sessionActive || _placeholder == null || AssociatedObject == null)
			return;

		// Polling also detects the release, so the drop finishes even if the window's button-up
		// handler never runs.
		if (Mouse.LeftButton != MouseButtonState.Pressed)
		{
			FinishDrop(GetManagerMousePoint());
			return;
		}

		UpdateDrag(GetManagerMousePoint());
	}

	private Point GetManagerMousePoint()
	{
		if (AssociatedObject == null)
			return default;
		try
		{
			// GetCursorPos returns screen pixels, which PointFromScreen converts to manager
			// coordinates; if the conversion throws, Mouse.GetPosition is used instead.
			return AssociatedObject.PointFromScreen(GetMouseScreenDevicePoint());
		}
		catch
		{
			return Mouse.GetPosition(AssociatedObject);
		}
	}

	private static Point GetMouseScreenDevicePoint()
	{
		NativeMethods.GetCursorPos(out var p);
		return new Point(p.X, p.Y);
	}

	private void UpdateDrag(Point managerPoint)
	{
		if (_placeholder == null || AssociatedObject == null)
			return;

		var group = DockFloatNavigator.FindFloatGroup(_placeholder);
		if (group != null)
		{
			// A group with no usable size gets 640x480 before it is moved.
			if (group.FloatSize.Width < 1 || group.FloatSize.Height < 1)
				group.FloatSize = new Size(640, 480);

			group.FloatLocation = new Point(managerPoint.X - _manualOffsetInFloat.X, managerPoint.Y - _manualOffsetInFloat.Y);
		}

		UpdateDockHints(managerPoint);
	}

	private void UpdateDockHints(Point managerPoint)
	{
		if (AssociatedObject == null || _hintOverlay == null)
			return;

		// Over the ribbon or away from any target, the hint is cleared, so a release there docks
		// nothing.
		if (IsPointerOverRibbon() || !TryFindDropTarget(managerPoint, out var targetGroup, out var bounds))
		{
			_hintTargetGroup = null;
			_hintDockType = null;
			_hintOverlay.Clear();
			return;
		}

		var zone = RibbonDockHintOverlay.HitTestZone(bounds, managerPoint);
		_hintTargetGroup = targetGroup;
		_hintDockType = zone;

		if (!TryGetScreenBounds(bounds, out var screenBounds))
		{
			_hintOverlay.Clear();
			return;
		}

		_hintOverlay.Update(screenBounds, zone);
	}

	private bool TryGetScreenBounds(Rect managerBounds, out Rect screenBounds)
	{
		screenBounds = default;
		if (AssociatedObject == null)
			return false;
		try
		{
			var topLeft = AssociatedObject.PointToScreen(managerBounds.TopLeft);
			var bottomRight = AssociatedObject.PointToScreen(managerBounds.BottomRight);
			screenBounds = new Rect(topLeft, bottomRight);
			// A converted rectangle that is 1 pixel or less on either side counts as unusable.
			return screenBounds.Width > 1 && screenBounds.Height > 1;
		}
		catch
		{
			return false;
		}
	}

	private bool TryFindDropTarget(Point managerPoint, out FloatGroup? targetGroup, out Rect bounds)
	{
		targetGroup = null;
		bounds = Rect.Empty;
		if (AssociatedObject == null)
			return false;

		// The first qualifying group in FloatGroups order wins; closed groups, locked groups and
		// the placeholder's own group are skipped.
		foreach (var group in AssociatedObject.FloatGroups)
		{
			if (group.IsClosed || IsOurPlaceholder(group) || WorkspaceLock.GetIsLocked(group))
				continue;

			if (!TryGetGroupBounds(group, out var groupBounds) || !groupBounds.Contains(managerPoint))
				continue;

			targetGroup = group;
			bounds = groupBounds;
			return true;
		}

		return false;
	}

	private bool TryGetGroupBounds(FloatGroup group, out Rect bounds)
	{
		bounds = default;
		if (AssociatedObject == null)
			return false;

		var host = AssociatedObject.Parent as FrameworkElement;
		// Screen bounds from DockFloatNavigator are preferred, converted back to manager
		// coordinates; otherwise FloatLocation and FloatSize are used, with 640x480 for an empty
		// size.
		var screenBounds = DockFloatNavigator.GetContainedFloatBounds(group, AssociatedObject, host);
		if (screenBounds is { } sb && sb.Size.Width > 1 && sb.Size.Height > 1)
		{
			try
			{
				var topLeft = AssociatedObject.PointFromScreen(sb.Anchor);
				bounds = new Rect(topLeft, sb.Size);
				return true;
			}
			catch
			{
			}
		}

		var location = group.FloatLocation;
		var size = group.FloatSize;
		if (size.Width < 1 || size.Height < 1)
			size = new Size(640, 480);
		bounds = new Rect(location, size);
		return bounds.Width > 1 && bounds.Height > 1;
	}

	private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		if (!_sessionActive)
			return;

		FinishDrop(GetManagerMousePoint());
		e.Handled = true;
	}

	private void FinishDrop(Point managerPoint)
	{
		if (_placeholder == null || AssociatedObject == null || _floatFactory == null)
		{
			EndSession(true);
			return;
		}

		UpdateDockHints(managerPoint);

		// Escape or a release over the ribbon cancels the placeholder instead of keeping it.
		if (_cancelRequested || IsPointerOverRibbon())
		{
			EndSession(true);
			return;
		}

		// Docks only if the hinted group is still open and unlocked, beside its first open panel;
		// without a target, the placeholder stays floating and CompleteSession still runs.
		if (_hintTargetGroup is { } target && !target.IsClosed && _hintDockType is { } dock && !WorkspaceLock.GetIsLocked(target))
		{
			var dropItem = DockFloatNavigator.EnumerateLayoutPanels(target).FirstOrDefault(panel => !panel.IsClosed);

			if (dropItem != null && !IsOurPlaceholder(dropItem))
				AssociatedObject.DockController.Dock(_placeholder, dropItem, dock);
		}

		CompleteSession();
	}

	private void OnDockItemEndDocking(object? sender, DockItemDockingEventArgs e)
	{
		if (!_sessionActive || !IsOurPlaceholder(e.Item))
			return;

		var target = DockFloatNavigator.FindFloatGroup(e.DockTarget);
		// Vetoes docking started through the manager itself when the drag is cancelled, ends over
		// the ribbon, or targets no float group or a locked one.
		if (_cancelRequested || IsPointerOverRibbon() || target == null || WorkspaceLock.GetIsLocked(target))
			e.Cancel = true;
	}

	private void OnDockOperationCompleted(object? sender, DockOperationCompletedEventArgs e)
	{
		if (!_sessionActive || !IsOurPlaceholder(e.Item))
			return;

		CompleteSession();
	}

	private void OnPreviewKeyDown(object sender, KeyEventArgs e)
	{
		if (!_sessionActive || e.Key != Key.Escape)
			return;

		_cancelRequested = true;
		EndSession(true);
		e.Handled = true;
	}

	private void CompleteSession()
	{
		// A re-entrant call during completion returns without touching the session; missing
		// configuration ends it cancelled.
		if (!_sessionActive || _completing || _placeholder == null || _floatFactory == null || _viewModel == null)
		{
			if (_sessionActive && !_completing)
				EndSession(true);
			return;
		}

		_completing = true;
		var placeholder = _placeholder;
		if (_cancelRequested || IsPointerOverRibbon() || placeholder.IsClosed)
		{
			EndSession(true);
			return;
		}

		var group = DockFloatNavigator.FindFloatGroup(placeholder);
		if (group != null)
		{
			// Resets to 640x480 when the group has no size or spans at least 90% of the manager;
			// with a manager 1000 wide, a 950-wide group is reset.
			if (group.FloatSize.Width < 1 || group.FloatSize.Height < 1 ||
			    group.FloatSize.Width >= AssociatedObject!.ActualWidth * 0.90)
				group.FloatSize = new Size(640, 480);
		}

		var key = RibbonDragPlaceholder.GetComponentKey(placeholder);
		if (string.IsNullOrWhiteSpace(key))
		{
			EndSession(true);
			return;
		}

		// With no view for the key, the status text reports it and the placeholder is cancelled.
		var view = _viewModel.TryCreateView(key);
		if (view == null)
		{
			_viewModel.StatusText = $"No WPF catalog view for '{key}'.";
			EndSession(true);
			return;
		}

		_floatFactory.MaterializePlaceholder(placeholder, view);
		_viewModel.StatusText = string.Empty;
		// Passing false keeps the placeholder, which now hosts the view.
		EndSession(false);
	}

	private void EndSession(bool cancel)
	{
		// Fields are cleared before handlers are detached, so events raised meanwhile see no
		// active session.
		var placeholder = _placeholder;
		_placeholder = null;
		_sessionActive = false;
		_completing = false;
		_hintTargetGroup = null;
		_hintDockType = null;
		RemoveHintOverlay();
		StopDragPoll();
		DetachSessionHandlers();

		// Only a still-open placeholder is cancelled through the factory.
		if (cancel && placeholder != null && RibbonDragPlaceholder.IsPlaceholder(placeholder) && !placeholder.IsClosed)
			_floatFactory?.CancelPlaceholder(placeholder);

		_cancelRequested = false;
	}

	private void EnsureHintOverlay()
	{
		_hintOverlay ??= new RibbonDockHintOverlay();
	}

	private void RemoveHintOverlay()
	{
		_hintOverlay?.Dispose();
		_hintOverlay = null;
	}

	private void OnDragOver(object? sender, DragEventArgs e)
	{
		if (!e.Data.GetDataPresent("caltaVan.UI.MainWindow.RibbonComponentDragPayload"))
		{
			e.Effects = DragDropEffects.None;
			e.Handled = true;
			return;
		}

		// During a DoDragDrop of the payload over the manager, Copy is offered except over the
		// ribbon.
		e.Effects = IsPointerOverRibbon() ? DragDropEffects.None : DragDropEffects.Copy;
		e.Handled = true;
	}

	/// <summary>
	/// Only marks the drop handled; no panel is created on this path.
	/// </summary>
	private static void OnDrop(object? sender, DragEventArgs e)
	{
		if (e.Data.GetDataPresent("caltaVan.UI.MainWindow.RibbonComponentDragPayload"))
			e.Handled = true;
	}

	private bool IsPointerOverRibbon()
	{
		if (_ribbon == null || !_ribbon.IsVisible)
			return false;

		try
		{
			var position = Mouse.GetPosition(_ribbon);
			// The bounds test is inclusive and in ribbon coordinates; a hidden ribbon never
			// counts.
			return position.X >= 0 && position.Y >= 0 && position.X <= _ribbon.ActualWidth && position.Y <= _ribbon.ActualHeight;
		}
		catch
		{
			return false;
		}
	}

	private bool IsOurPlaceholder(BaseLayoutItem? item)
	{
		if (_placeholder == null || item == null)
			return false;
		if (ReferenceEquals(item, _placeholder))
			return true;
		// Matches the placeholder itself or a float group that contains it.
		return item is FloatGroup group && group.Items.Contains(_placeholder);
	}

	private static class NativeMethods
	{
		/// <summary>
		/// Returns the cursor position in screen pixels.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool GetCursorPos(out POINT point);

		public struct POINT
		{
			public int X;
			public int Y;
		}
	}
}
