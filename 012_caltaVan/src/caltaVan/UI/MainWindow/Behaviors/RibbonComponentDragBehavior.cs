/*
 * Lets the user drag a ribbon item out of the ribbon. A left press records the item under the
 * pointer as a pending payload. Once the pointer passes the system drag threshold, the payload
 * goes first to the configured RibbonDockDragBehavior, and only if that declines does it fall back
 * to a WPF DoDragDrop that carries the payload under a string format. The flags track a running
 * drag and whether the next button release must be swallowed so the item's click does not fire.
 * Drops of that payload back onto the ribbon are refused.
 */
using System.Windows;
using System.Windows.Input;
using caltaVan.Core.Behaviors;
using caltaVan.ViewModels;
using caltaVan.ViewModels.Ribbon;
using VisualTreeHelper = System.Windows.Media.VisualTreeHelper;

namespace caltaVan.UI.MainWindow.Behaviors;

public sealed class RibbonComponentDragBehavior : AbstractDisposableBehavior<FrameworkElement>
{
	private RibbonDockDragBehavior? _dockDrag;
	private Point _startPoint;
	private RibbonComponentDragPayload? _pending;
	private bool _dragging;
	/// <summary>
	/// Set when a drag starts so the matching button-up is marked handled and the ribbon item does
	/// not act as if clicked.
	/// </summary>
	private bool _suppressClick;

	public void Configure(RibbonDockDragBehavior dockDrag)
	{
		_dockDrag = dockDrag ?? throw new ArgumentNullException(nameof(dockDrag));
	}

	protected override void OnAttach()
	{
		AssociatedObject!.AllowDrop = true;
		AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
		AssociatedObject.PreviewMouseMove += OnPreviewMouseMove;
		AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
		AssociatedObject.LostMouseCapture += OnLostMouseCapture;
		AssociatedObject.QueryContinueDrag += OnQueryContinueDrag;
		AssociatedObject.DragOver += OnRibbonDragOver;
		AssociatedObject.Drop += OnRibbonDrop;
	}

	protected override void OnDispose()
	{
		var element = AssociatedObject;
		if (element == null)
			return;
		element.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
		element.PreviewMouseMove -= OnPreviewMouseMove;
		element.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
		element.LostMouseCapture -= OnLostMouseCapture;
		element.QueryContinueDrag -= OnQueryContinueDrag;
		element.DragOver -= OnRibbonDragOver;
		element.Drop -= OnRibbonDrop;
		ClearPending();
	}

	private void OnPreviewMouseLeftButtonDown(object? sender, MouseButtonEventArgs e)
	{
		_suppressClick = false;
		_dragging = false;
		// Null when the press is not on a draggable item, which makes every following move a no-op
		// until the next press.
		_pending = TryCreatePayload(e.OriginalSource as DependencyObject);
		_startPoint = e.GetPosition(AssociatedObject);
	}

	private void OnPreviewMouseMove(object? sender, MouseEventArgs e)
	{
		if (_pending == null || _dragging || e.LeftButton != MouseButtonState.Pressed)
			return;

		var position = e.GetPosition(AssociatedObject);
		// A drag starts only when at least one axis reaches its threshold; with a threshold of 4,
		// a move of (3,3) is ignored and a move of (5,0) starts the drag.
		if (Math.Abs(position.X - _startPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
		    Math.Abs(position.Y - _startPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
			return;

		var payload = _pending;
		// Cleared before starting so a later move in the same press cannot start a second drag.
		ClearPending();
		_dragging = true;
		_suppressClick = true;

		var screenPoint = AssociatedObject!.PointToScreen(position);
		if (_dockDrag?.TryBeginDrag(payload, screenPoint) == true)
		{
			// The dock behavior reads the cursor itself, so capture is released and _dragging is
			// reset at once because no modal drag loop runs on this path.
			if (Mouse.Captured != null)
				Mouse.Capture(null);
			_dragging = false;
			e.Handled = true;
			return;
		}

		var data = new DataObject("caltaVan.UI.MainWindow.RibbonComponentDragPayload", payload);

		try
		{
			// DoDragDrop blocks until the drag ends; the finally block resets _dragging even if it
			// throws.
			DragDrop.DoDragDrop(AssociatedObject, data, DragDropEffects.Copy);
		}
		finally
		{
			_dragging = false;
		}

		e.Handled = true;
	}

	private void OnPreviewMouseLeftButtonUp(object? sender, MouseButtonEventArgs e)
	{
		if (_suppressClick)
		{
			e.Handled = true;
			_suppressClick = false;
		}

		ClearPending();
		_dragging = false;
	}

	private void OnLostMouseCapture(object? sender, MouseEventArgs e)
	{
		// Capture is lost while DoDragDrop runs, so the payload is dropped only when no drag is in
		// progress.
		if (!_dragging)
			ClearPending();
	}

	private void OnQueryContinueDrag(object? sender, QueryContinueDragEventArgs e)
	{
		if (e.EscapePressed)
		{
			e.Action = DragAction.Cancel;
			e.Handled = true;
		}
	}

	private void OnRibbonDragOver(object? sender, DragEventArgs e)
	{
		// Reporting None refuses dropping a ribbon item back onto the ribbon.
		if (e.Data.GetDataPresent("caltaVan.UI.MainWindow.RibbonComponentDragPayload"))
		{
			e.Effects = DragDropEffects.None;
			e.Handled = true;
		}
	}

	private void OnRibbonDrop(object? sender, DragEventArgs e)
	{
		if (!e.Data.GetDataPresent("caltaVan.UI.MainWindow.RibbonComponentDragPayload"))
			return;
		e.Effects = DragDropEffects.None;
		e.Handled = true;
	}

	private void ClearPending()
	{
		_pending = null;
	}

	private static RibbonComponentDragPayload? TryCreatePayload(DependencyObject? source)
	{
		var item = FindRibbonItem(source);
		// Separators, windows buttons and popup buttons are never draggable.
		if (item == null || item is RibbonSeparatorViewModel || item is RibbonWindowsButtonViewModel || item is RibbonPopupButtonViewModel)
			return null;

		if (item.CommandParameter is not string key || string.IsNullOrWhiteSpace(key))
			return null;

		// The key is resolved before the shell-extra check, so the check applies to the resolved
		// key.
		key = WpfShellRibbonKeys.Resolve(key);
		if (WpfShellRibbonKeys.IsShellExtra(key))
			return null;

		return new RibbonComponentDragPayload
		{
			Key = key,
			Caption = item.Caption,
			Glyph = item.LargeGlyph ?? item.Glyph
		};
	}

	/// <summary>
	/// Walks up from the hit element to the first FrameworkElement whose DataContext is a
	/// RibbonItemViewModel; returns null at the root.
	/// </summary>
	private static RibbonItemViewModel? FindRibbonItem(DependencyObject? source)
	{
		var current = source;
		while (current != null)
		{
			if (current is FrameworkElement fe && fe.DataContext is RibbonItemViewModel item)
				return item;
			current = GetParent(current);
		}

		return null;
	}

	private static DependencyObject? GetParent(DependencyObject current)
	{
		// Falls back to the logical parent when the element has no visual parent.
		return VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current);
	}
}
