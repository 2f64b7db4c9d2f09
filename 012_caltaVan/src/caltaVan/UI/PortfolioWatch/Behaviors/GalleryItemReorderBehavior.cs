/*
 * Lets the user drag a navigator gallery item onto another item to reorder them. Pressing the left
 * button records the field under the pointer and where the press happened. Once the pointer moves
 * past the system drag distance, a drag starts that carries that field under a private data
 * format. DragOver and Drop accept only that format over another field, and Drop passes the source
 * and target to the view model's MoveField. _dragField is cleared when the drag starts, when the
 * button is released and on detach, so one press starts at most one drag.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using Microsoft.Xaml.Behaviors;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch.Behaviors;

/// <summary>
/// Lets the user reorder the navigator gallery's items by drag and drop; the move itself is delegated to
/// NavigatorViewModel.MoveField.
/// </summary>
public sealed class GalleryItemReorderBehavior : Behavior<GalleryControl>
{
    /// <summary>
    /// A dedicated format name means only drags started by this behavior are accepted.
    /// </summary>
    private const string DragFormat = "caltaVan.UI.PortfolioWatch.NavigatorField";
    private NavigatorFieldViewModelBase? _dragField;
    private Point _startPoint;

    protected override void OnAttached()
    {
        base.OnAttached();
        // Without AllowDrop the gallery raises no DragOver or Drop events.
        AssociatedObject.AllowDrop = true;
        AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
        AssociatedObject.PreviewMouseMove += OnPreviewMouseMove;
        AssociatedObject.DragOver += OnDragOver;
        AssociatedObject.Drop += OnDrop;
        AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
        AssociatedObject.PreviewMouseMove -= OnPreviewMouseMove;
        AssociatedObject.DragOver -= OnDragOver;
        AssociatedObject.Drop -= OnDrop;
        AssociatedObject.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
        _dragField = null;
        base.OnDetaching();
    }

    private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Null when the press was not over a field, and then later moves are ignored.
        _dragField = FindField(e.OriginalSource);
        _startPoint = e.GetPosition(AssociatedObject);
    }

    private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        _dragField = null;
    }

    private void OnPreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (_dragField is null || e.LeftButton != MouseButtonState.Pressed)
        {
            return;
        }

        var current = e.GetPosition(AssociatedObject);
        // A drag starts only once either axis reaches its system minimum. With a 4-pixel minimum,
        // a move of 3 right and 2 down is still a click, while 5 right starts a drag.
        if (Math.Abs(current.X - _startPoint.X) < SystemParameters.MinimumHorizontalDragDistance
            && Math.Abs(current.Y - _startPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
        {
            return;
        }

        var field = _dragField;
        // The field is cleared before the blocking DoDragDrop, so mouse moves after the drop
        // cannot start a second drag.
        _dragField = null;
        var data = new DataObject(DragFormat, field);
        DragDrop.DoDragDrop(AssociatedObject, data, DragDropEffects.Move);
    }

    private void OnDragOver(object sender, DragEventArgs e)
    {
        // Effects sets the cursor feedback, and marking the event handled keeps later handlers
        // from changing it.
        e.Effects = CanDrop(e) ? DragDropEffects.Move : DragDropEffects.None;
        e.Handled = true;
    }

    private void OnDrop(object sender, DragEventArgs e)
    {
        if (!CanDrop(e))
        {
            return;
        }

        if (e.Data.GetData(DragFormat) is not NavigatorFieldViewModelBase source)
        {
            return;
        }

        // The target is the field under the drop point. Dropping an item on itself passes the same
        // field as both source and target.
        var target = FindField(e.OriginalSource);
        if (target is null || AssociatedObject.DataContext is not NavigatorViewModel viewModel)
        {
            return;
        }

        viewModel.MoveField(source, target);
        e.Handled = true;
    }

    private bool CanDrop(DragEventArgs e)
    {
        return e.Data.GetDataPresent(DragFormat) && FindField(e.OriginalSource) is not null;
    }

    private static NavigatorFieldViewModelBase? FindField(object source)
    {
        // Walks up from the element that was hit, so the nearest field wins. For a gallery item
        // the item's Caption is tried first, then its DataContext, then the DataContext of any
        // element.
        for (var current = source as DependencyObject; current is not null; current = GetParent(current))
        {
            if (current is GalleryItemControl { Item: { } item }
                && item.Caption is NavigatorFieldViewModelBase captionField)
            {
                return captionField;
            }

            if (current is GalleryItemControl { Item: { } galleryItem }
                && galleryItem.DataContext is NavigatorFieldViewModelBase contextField)
            {
                return contextField;
            }

            if (current is FrameworkElement { DataContext: NavigatorFieldViewModelBase field })
            {
                return field;
            }
        }

        return null;
    }

    private static DependencyObject? GetParent(DependencyObject current)
    {
        // Content elements that are not Visuals have no visual parent, so the walk continues
        // through the logical tree.
        return current is System.Windows.Media.Visual
                   ? System.Windows.Media.VisualTreeHelper.GetParent(current)
                   : LogicalTreeHelper.GetParent(current);
    }
}
