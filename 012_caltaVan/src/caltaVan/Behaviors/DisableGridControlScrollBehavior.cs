namespace caltaVan.Behaviors;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Microsoft.Xaml.Behaviors;

/// <summary>
/// This class creates a Behavior<GridControl> that pins the grid control to show the 
/// first row, with the header displayed. Everything is disabled, no "scrolling" or 
/// expanding of rows. The user can only resize the columns. Keyboard keys that would
/// scroll the rows (up, down, page up, page down, home, end) are blocked.
/// </summary>
public class DisableGridControlScrollBehavior : Behavior<GridControl>
{
    TableView? _view;
    DependencyPropertyDescriptor? _topRowIndexDescriptor;


    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.PreviewMouseWheel += OnPreviewMouseWheel;
        AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
        AssociatedObject.Loaded += OnLoaded;
        // The view may not exist yet at attach time, so Loaded hooks it again.
        HookView(AssociatedObject.View as TableView);
    }


    protected override void OnDetaching()
    {
        AssociatedObject.PreviewMouseWheel -= OnPreviewMouseWheel;
        AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        AssociatedObject.Loaded -= OnLoaded;
        UnhookView();

        base.OnDetaching();
    }


    void OnLoaded(object sender, RoutedEventArgs e)
    {
        HookView(AssociatedObject.View as TableView);
        PinToTop();
    }


    void HookView(TableView? view)
    {
        // Hooking the same view again would add a second value-changed handler.
        if (ReferenceEquals(_view, view))
            return;

        UnhookView();
        _view = view;

        if (_view is null)
            return;

        // Watching TopRowIndex catches scrolling that does not come from wheel or keys, such as
        // the scrollbar or focus moving.
        _topRowIndexDescriptor = DependencyPropertyDescriptor.FromProperty(
            DataViewBase.TopRowIndexProperty,
            typeof(DataViewBase));
        // This listener is held until RemoveValueChanged runs, so UnhookView must run on detach to
        // release the view.
        _topRowIndexDescriptor.AddValueChanged(_view, OnTopRowIndexChanged);
    }


    void UnhookView()
    {
        if (_view is not null && _topRowIndexDescriptor is not null)
        {
            _topRowIndexDescriptor.RemoveValueChanged(_view, OnTopRowIndexChanged);
        }

        _topRowIndexDescriptor = null;
        _view = null;
    }


    static void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        e.Handled = true;
    }


    static void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.PageDown:
            case Key.PageUp:
            case Key.Down:
            case Key.Up:
            case Key.Home:
            case Key.End:
                e.Handled = true;
                break;
        }
    }


    void OnTopRowIndexChanged(object? sender, EventArgs e)
    {
        PinToTop();
    }


    void PinToTop()
    {
        // Writing only when the value differs stops the change callback from re-entering itself.
        if (_view is not null && _view.TopRowIndex != 0)
        {
            _view.TopRowIndex = 0;
        }
    }
}
