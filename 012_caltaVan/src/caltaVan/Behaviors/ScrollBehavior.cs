/*
 * Lets bound values drive page up, page down and scroll-to-top on a ScrollViewer. Each request is
 * a long dependency property whose change callback calls the matching TryTo method, which queues
 * that scroll on the viewer's dispatcher at Background priority.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace caltaVan.Behaviors;

public class ScrollBehavior : Behavior<ScrollViewer>
{
    /// <summary>
    /// The long value only acts as a trigger: WPF calls the change callback only when the value
    /// differs, so a source must set a new number each time, for example by incrementing, and
    /// re-setting the same value does nothing.
    /// </summary>
    public static readonly DependencyProperty PageUpRequestProperty = DependencyProperty.Register(
      nameof(PageUpRequest), typeof(long), typeof(ScrollBehavior),
      new PropertyMetadata(0L, OnPageUpRequestChanged));

    public long PageUpRequest
    {
        get => (long)GetValue(PageUpRequestProperty);
        set => SetValue(PageUpRequestProperty, value);
    }

    public static readonly DependencyProperty PageDownRequestProperty = DependencyProperty.Register(
      nameof(PageDownRequest), typeof(long), typeof(ScrollBehavior),
      new PropertyMetadata(0L, OnPageDownRequestChanged));

    public long PageDownRequest
    {
        get => (long)GetValue(PageDownRequestProperty);
        set => SetValue(PageDownRequestProperty, value);
    }

    public static readonly DependencyProperty ScrollToTopRequestProperty = DependencyProperty.Register(
      nameof(ScrollToTopRequest), typeof(long), typeof(ScrollBehavior),
      new PropertyMetadata(0L, OnScrollToTopRequestChanged));

    public long ScrollToTopRequest
    {
        get => (long)GetValue(ScrollToTopRequestProperty);
        set => SetValue(ScrollToTopRequestProperty, value);
    }

    private static void OnPageUpRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ScrollBehavior)d).TryToPageUp();
    }

    private static void OnPageDownRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ScrollBehavior)d).TryToPageDown();
    }

    private static void OnScrollToTopRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ScrollBehavior)d).TryToScrollToTop();
    }

    public void TryToScrollToTop()
    {
        // A request that arrives before the behavior is attached, or after it is detached, is
        // dropped and not replayed later.
        if (AssociatedObject == null)
        {
            return;
        }
        // Background priority runs the scroll after pending higher-priority work such as layout,
        // so it acts on the content's updated extent.
        AssociatedObject.Dispatcher.BeginInvoke(AssociatedObject.ScrollToTop, DispatcherPriority.Background);
    }

    public void TryToPageUp()
    {
        if (AssociatedObject == null)
        {
            return;
        }
        AssociatedObject.Dispatcher.BeginInvoke(AssociatedObject.PageUp, DispatcherPriority.Background);
    }

    public void TryToPageDown()
    {
        if (AssociatedObject == null)
        {
            return;
        }
        AssociatedObject.Dispatcher.BeginInvoke(AssociatedObject.PageDown, DispatcherPriority.Background);
    }
}
