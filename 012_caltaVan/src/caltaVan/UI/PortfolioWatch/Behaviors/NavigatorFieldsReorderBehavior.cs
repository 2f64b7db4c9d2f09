/*
 * Reorders navigator field items in an ItemsControl by drag and drop. A left press records a
 * pending item. Moving past the system drag distance starts DoDragDrop with the field under a
 * private data format, and Drop asks the NavigatorViewModel to move the dragged field before or
 * after the target. During the drag the source item is dimmed, a bitmap snapshot in a Popup
 * follows the cursor from GiveFeedback, and an adorner marks the insertion edge computed in
 * DragOver. Drag visuals are torn down at several exits: QueryContinueDrag, Drop, the finally
 * after DoDragDrop, and detaching.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Xaml.Behaviors;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch.Behaviors
{
    /// <summary>
    /// Lets the user reorder the navigator field items of an <see cref="ItemsControl"/> by
    /// dragging. Grab an item and drop it onto another item: the dragged item is moved there.
    /// While dragging a snapshot of the item follows the cursor at 92 % opacity and the dragged
    /// item itself is dimmed to 35 % so it stays visible. A thin insertion indicator
    /// marks the slot the item will be moved to.
    /// </summary>
    public sealed class NavigatorFieldsReorderBehavior : Behavior<ItemsControl>
    {
        /// <summary>
        /// Private data format. IsOurDrag checks for it, so drags carrying other data are refused.
        /// </summary>
        private const string DragFormat = "caltaVan.UI.PortfolioWatch.NavigatorField";
        private const double PreviewOpacity = 0.92;
        private const double SourceOpacity = 0.35;

        /// <summary>
        /// Press state: set on mouse down, consumed when a drag starts, and cleared on mouse up.
        /// </summary>
        private NavigatorFieldViewModelBase _pendingField;
        private FrameworkElement _pendingElement;
        private Point _startPoint;
        /// <summary>
        /// Active drag state. _sourceOpacity keeps the item's original opacity so EndDragVisuals
        /// can restore it.
        /// </summary>
        private NavigatorFieldViewModelBase _dragField;
        private FrameworkElement _sourceElement;
        private double _sourceOpacity = 1.0;
        private Popup _previewPopup;
        private InsertionAdorner _insertionAdorner;
        /// <summary>
        /// Target element and side chosen in DragOver. Drop reuses them so the move matches the
        /// indicator.
        /// </summary>
        private FrameworkElement _insertionTarget;
        private bool _insertAfter;

        protected override void OnAttached()
        {
            base.OnAttached();

            // AllowDrop is required for DragOver and Drop to be raised on the control.
            AssociatedObject.AllowDrop = true;
            AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove += OnPreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            AssociatedObject.GiveFeedback += OnGiveFeedback;
            AssociatedObject.QueryContinueDrag += OnQueryContinueDrag;
            AssociatedObject.DragOver += OnDragOver;
            AssociatedObject.DragLeave += OnDragLeave;
            AssociatedObject.Drop += OnDrop;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove -= OnPreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            AssociatedObject.GiveFeedback -= OnGiveFeedback;
            AssociatedObject.QueryContinueDrag -= OnQueryContinueDrag;
            AssociatedObject.DragOver -= OnDragOver;
            AssociatedObject.DragLeave -= OnDragLeave;
            AssociatedObject.Drop -= OnDrop;

            // Removes the popup, adorner and dimming in case the behavior detaches during a drag.
            EndDragVisuals();
            _pendingField = null;
            _pendingElement = null;

            base.OnDetaching();
        }
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only an actual click on an item starts a potential drag -- clicking the empty
            // area of the control does nothing.
            _pendingElement = FindItemElement(e.OriginalSource);
            _pendingField = _pendingElement?.DataContext as NavigatorFieldViewModelBase;
            // Stored in control coordinates, the same space OnPreviewMouseMove measures against.
            _startPoint = e.GetPosition(AssociatedObject);
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _pendingField = null;
            _pendingElement = null;
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_pendingField == null || _pendingElement == null || e.LeftButton != MouseButtonState.Pressed)
                return;

            var p = e.GetPosition(AssociatedObject);
            // The press still counts as a click only while the movement on both axes stays under
            // the system minimum. For example, if the minimum were 4, moving 5 horizontally would
            // start a drag.
            if (Math.Abs(p.X - _startPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(p.Y - _startPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            // Pending state is cleared before BeginDrag because DoDragDrop blocks until the drag
            // ends. Mouse moves during the drag therefore return early instead of starting a
            // second drag.
            var field = _pendingField;
            var element = _pendingElement;
            _pendingField = null;
            _pendingElement = null;
            BeginDrag(field, element);
        }

        private void BeginDrag(NavigatorFieldViewModelBase field, FrameworkElement element)
        {
            // Dim the dragged item itself and follow the cursor with a translucent snapshot so
            // the user can still see other items to drop onto.
            _dragField = field;
            _sourceElement = element;
            _sourceOpacity = element.Opacity;
            ShowPreview(element);
            element.Opacity = SourceOpacity;

            // Only Move is offered, and the field view model instance itself is the payload that
            // OnDrop reads back.
            var data = new DataObject(DragFormat, field);
            try
            {
                // Returns only when the drag finishes. The finally restores visuals and clears
                // _dragField even if it throws.
                DragDrop.DoDragDrop(AssociatedObject, data, DragDropEffects.Move);
            }
            finally
            {
                EndDragVisuals();
                _dragField = null;
            }
        }

        /// <summary>
        /// GiveFeedback is raised repeatedly on the drag source, so it repositions the snapshot on
        /// each call. The default drag cursors are replaced with the plain arrow.
        /// </summary>
        private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (_dragField == null)
                return;

            e.UseDefaultCursors = false;
            Mouse.SetCursor(Cursors.Arrow);

            // Move the snapshot so it trails the cursor with some distance.
            UpdatePreviewPosition();
            e.Handled = true;
        }

        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Make sure any visuals are removed if the drop completed or was cancelled.
            if (e.Action == DragAction.Drop || e.Action == DragAction.Cancel)
                EndDragVisuals();
        }
        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Foreign data gets no drop effect and is marked handled.
            if (!IsOurDrag(e))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            e.Effects = DragDropEffects.Move;
            e.Handled = true;

            // The item is resolved from the event source, with a hit test as the fallback.
            // Hovering the dragged item itself or empty space clears the indicator.
            var element = FindItemElement(e.OriginalSource) ?? HitTestItem(e.GetPosition(AssociatedObject));
            var field = element?.DataContext as NavigatorFieldViewModelBase;
            if (field == null || ReferenceEquals(field, _dragField))
            {
                ClearInsertion();
                return;
            }

            var pos = e.GetPosition(element);
            // The half of the item under the cursor decides the side. For example, in a horizontal
            // layout, x = 60 on an item 100 wide gives insertAfter true.
            bool insertAfter = IsVerticalLayout ? pos.Y >= element.ActualHeight / 2 : pos.X >= element.ActualWidth / 2;
            ShowInsertion(element, insertAfter);
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
            // DragLeave fires as the cursor moves over child elements too; only drop the
            // indicator once the pointer has actually left the control.
            var pos = e.GetPosition(AssociatedObject);
            // A rect built from RenderSize starts at the origin, so it is the control's own bounds
            // in its own coordinates.
            var bounds = new Rect(AssociatedObject.RenderSize);
            if (!bounds.Contains(pos))
                ClearInsertion();
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            // Every early return still runs EndDragVisuals through the finally.
            try
            {
                if (!IsOurDrag(e))
                    return;

                if (e.Data.GetData(DragFormat) is not NavigatorFieldViewModelBase dragged)
                    return;

                if (AssociatedObject.DataContext is not NavigatorViewModel navigator)
                    return;

                // A remembered insertion target takes precedence over the drop point, so the side
                // shown is the side applied. Without one, _insertAfter is false (reset by
                // ClearInsertion), which means the field is placed before the target.
                var element = _insertionTarget ?? FindItemElement(e.OriginalSource) ?? HitTestItem(e.GetPosition(AssociatedObject));
                if (element?.DataContext is not NavigatorFieldViewModelBase target)
                    return;

                navigator.MoveField(dragged, target, _insertAfter);
                e.Handled = true;
            }
            finally
            {
                EndDragVisuals();
            }
        }

        /// <summary>
        /// Read from the control's DataContext at each call. A context that is not a
        /// NavigatorViewModel means horizontal.
        /// </summary>
        private bool IsVerticalLayout => AssociatedObject.DataContext is NavigatorViewModel nav && nav.IsVertical;

        private static bool IsOurDrag(DragEventArgs e) => e.Data.GetDataPresent(DragFormat);

        private void ShowPreview(FrameworkElement element)
        {
            // The snapshot and its frame are not hit-testable, so they never intercept drag
            // events. Theme brushes are looked up by key, with fixed fallbacks when the key is
            // absent.
            var image = new Image
            {
                Source = Capture(element),
                Opacity = PreviewOpacity,
                Stretch = Stretch.None,
                IsHitTestVisible = false,
            };

            var border = new Border
            {
                Background = TryFindBrush("Brushes.Surface.700") ?? new SolidColorBrush(Color.FromRgb(0x2A, 0x2A, 0x2A)),
                BorderBrush = TryFindBrush("Brushes.Light.600") ?? Brushes.Gray,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(3),
                Padding = new Thickness(2),
                Child = image,
                IsHitTestVisible = false,
                Effect = null,
            };

            // A popup is top-level, so the snapshot can follow the cursor anywhere on screen.
            _previewPopup = new Popup
            {
                AllowsTransparency = true,
                Placement = PlacementMode.Absolute,
                IsHitTestVisible = false,
                Child = border,
            };
            _previewPopup.IsOpen = true;
            UpdatePreviewPosition();
        }

        private void UpdatePreviewPosition()
        {
            if (_previewPopup == null)
                return;

            // The WinForms cursor position is in device pixels, while the Popup's absolute offsets
            // are in device-independent units, hence the conversion. The 12-unit shift keeps the
            // snapshot off the cursor tip.
            var cursor = System.Windows.Forms.Cursor.Position; // physical device pixels
            var pos = DevicePixelsToDip(new Point(cursor.X, cursor.Y));
            _previewPopup.HorizontalOffset = pos.X + 12;
            _previewPopup.VerticalOffset = pos.Y + 12;
        }

        private Point DevicePixelsToDip(Point devicePixels)
        {
            // Prefers the window's device transform. Without a presentation source it divides by
            // the DPI scale, so 1920 device pixels at scale 1.5 become 1280. If neither is usable,
            // the input is returned unchanged.
            var source = PresentationSource.FromVisual(AssociatedObject);
            if (source?.CompositionTarget != null)
                return source.CompositionTarget.TransformFromDevice.Transform(devicePixels);

            var dpi = VisualTreeHelper.GetDpi(AssociatedObject);
            if (dpi.DpiScaleX > 0 && dpi.DpiScaleY > 0)
                return new Point(devicePixels.X / dpi.DpiScaleX, devicePixels.Y / dpi.DpiScaleY);

            return devicePixels;
        }

        private void ShowInsertion(FrameworkElement target, bool insertAfter)
        {
            // DragOver fires continuously, so an unchanged target, side and existing adorner skip
            // the rebuild.
            if (ReferenceEquals(_insertionTarget, target) && _insertAfter == insertAfter && _insertionAdorner != null)
                return;

            ClearInsertion();
            // Target and side are stored even when no adorner layer exists, so Drop still honours
            // them.
            _insertionTarget = target;
            _insertAfter = insertAfter;

            var layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
            if (layer == null)
                return;

            var brush = TryFindBrush("Brushes.Light.900") ?? Brushes.White;
            _insertionAdorner = new InsertionAdorner(AssociatedObject, target, insertAfter, IsVerticalLayout, brush);
            layer.Add(_insertionAdorner);
        }

        private void ClearInsertion()
        {
            if (_insertionAdorner != null)
            {
                AdornerLayer.GetAdornerLayer(AssociatedObject)?.Remove(_insertionAdorner);
                _insertionAdorner = null;
            }
            // The side resets to "before" together with the target.
            _insertionTarget = null;
            _insertAfter = false;
        }

        private void EndDragVisuals()
        {
            // Every step checks for null first, so calls after the first from the several drag
            // exits change nothing.
            ClearInsertion();

            if (_previewPopup != null)
            {
                _previewPopup.IsOpen = false;
                _previewPopup.Child = null;
                _previewPopup = null;
            }

            if (_sourceElement != null)
            {
                _sourceElement.Opacity = _sourceOpacity;
                _sourceElement = null;
            }
        }

        private Brush TryFindBrush(string key) => AssociatedObject.TryFindResource(key) as Brush;

        /// <summary>
        /// Resolves the navigator field item (the data templates' root container) from a
        /// visual under the pointer, never returning the <see cref="ItemsControl"/> itself.
        /// </summary>
        private FrameworkElement FindItemElement(object source)
        {
            // Walks up from the hit element. Reaching the ItemsControl ends the walk, so the
            // control and its ancestors are never matched. GetParent climbs non-visual elements
            // through the logical tree.
            var current = source as DependencyObject;
            while (current != null)
            {
                if (ReferenceEquals(current, AssociatedObject))
                    return null;

                if (current is FrameworkElement candidate &&
                    candidate.DataContext is NavigatorFieldViewModelBase &&
                    IsItemRoot(candidate))
                    return candidate;

                current = GetParent(current);
            }
            return null;
        }

        /// <summary>Recognizes the two navigator item layouts: the ContentPresenter owned by
        /// the host's ItemsControl, or an element named "Chrome".</summary>
        private bool IsItemRoot(FrameworkElement element)
        {
            // ItemsControlFromItemContainer yields this control only for its own item containers,
            // so presenters owned by other controls don't match here.
            if (element is ContentPresenter presenter &&
                ItemsControl.ItemsControlFromItemContainer(presenter) == AssociatedObject)
                return true;

            return element.Name == "Chrome";
        }

        /// <summary>Returns the field item under a point in host coordinates, or null when
        /// there is none.</summary>
        private FrameworkElement HitTestItem(Point point)
        {
            FrameworkElement found = null;
            // The first hit result that resolves to a field item stops the search. Results that
            // resolve to nothing let it continue.
            VisualTreeHelper.HitTest(
                AssociatedObject,
                null,
                result =>
                {
                    found = FindItemElement(result.VisualHit);
                    return found != null
                        ? HitTestResultBehavior.Stop
                        : HitTestResultBehavior.Continue;
                },
                new PointHitTestParameters(point));
            return found;
        }

        private static ImageSource Capture(FrameworkElement element)
        {
            // Sizes are rounded up and kept at least 1 pixel, then scaled by the element's DPI.
            // For example, a 100×40 element at scale 1.25 gives a 125×50 pixel bitmap.
            var width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            var height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));

            var dpi = VisualTreeHelper.GetDpi(element);
            var bitmap = new RenderTargetBitmap(
                (int)Math.Ceiling(width * dpi.DpiScaleX),
                (int)Math.Ceiling(height * dpi.DpiScaleY),
                dpi.PixelsPerInchX,
                dpi.PixelsPerInchY,
                PixelFormats.Pbgra32);

            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                var brush = new VisualBrush(element) { Stretch = Stretch.None };
                context.DrawRectangle(brush, null, new Rect(0, 0, element.ActualWidth, element.ActualHeight));
            }

            bitmap.Render(visual);
            // Frozen, so the bitmap can no longer be modified after rendering.
            bitmap.Freeze();
            return bitmap;
        }

        private static DependencyObject GetParent(DependencyObject current)
        {
            return current is Visual
                ? VisualTreeHelper.GetParent(current)
                : LogicalTreeHelper.GetParent(current);
        }

        /// <summary>Draws a bar at the insertion point between items.</summary>
        private sealed class InsertionAdorner : Adorner
        {
            private readonly FrameworkElement _target;
            private readonly bool _insertAfter;
            private readonly bool _verticalLayout;
            private readonly Pen _pen;
            private readonly Brush _brush;

            public InsertionAdorner(UIElement adornedElement, FrameworkElement target, bool insertAfter, bool verticalLayout, Brush brush)
                : base(adornedElement)
            {
                _target = target;
                _insertAfter = insertAfter;
                _verticalLayout = verticalLayout;
                _brush = brush;
                _pen = new Pen(brush, 2)
                {
                    StartLineCap = PenLineCap.Round,
                    EndLineCap = PenLineCap.Round,
                };
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // Nothing is drawn while the target is hidden.
                if (!_target.IsVisible || AdornedElement == null)
                    return;

                GeneralTransform transform;
                try
                {
                    // TransformToAncestor throws InvalidOperationException when the target is not
                    // a descendant of the adorned control. In that case this render draws nothing.
                    transform = _target.TransformToAncestor(AdornedElement);
                }
                catch (InvalidOperationException)
                {
                    return;
                }

                var bounds = transform.TransformBounds(new Rect(_target.RenderSize));

                // Vertical lists get a horizontal bar across the target's top or bottom edge.
                // Horizontal lists get a vertical bar at its left or right edge, extended 1.5
                // units past each end. Both draw 3-unit dots at the bar ends.
                if (_verticalLayout)
                {
                    double y = _insertAfter ? bounds.Bottom : bounds.Top;
                    drawingContext.DrawLine(_pen, new Point(bounds.Left, y), new Point(bounds.Right, y));
                    drawingContext.DrawEllipse(_brush, null, new Point(bounds.Left, y), 3, 3);
                    drawingContext.DrawEllipse(_brush, null, new Point(bounds.Right, y), 3, 3);
                }
                else
                {
                    double x = _insertAfter ? bounds.Right : bounds.Left;
                    drawingContext.DrawLine(_pen, new Point(x, bounds.Top - 1.5), new Point(x, bounds.Bottom + 1.5));
                    drawingContext.DrawEllipse(_brush, null, new Point(x, bounds.Top), 3, 3);
                    drawingContext.DrawEllipse(_brush, null, new Point(x, bounds.Bottom), 3, 3);
                }
            }
        }
    }
}
