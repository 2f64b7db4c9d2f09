/*
 * Selects a ListView's LocateWatchListViewModel item whose Symbol matches the attached Symbol
 * value, ignoring case, and scrolls it into view. Setting the property schedules a scroll and
 * subscribes to Loaded and IsVisibleChanged, so the scroll runs again when the list reappears.
 * Each attempt runs later on the dispatcher. If the item or its container is not there yet, it
 * retries at idle priority, up to eight more times.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.Locates
{
  public static class ListViewBringIntoViewBehavior
  {
    public static readonly DependencyProperty SymbolProperty =
      DependencyProperty.RegisterAttached(
        "Symbol",
        typeof(string),
        typeof(ListViewBringIntoViewBehavior),
        new PropertyMetadata(null, OnSymbolChanged));

    public static string GetSymbol(DependencyObject obj)
      => (string)obj.GetValue(SymbolProperty);

    public static void SetSymbol(DependencyObject obj, string value)
      => obj.SetValue(SymbolProperty, value);

    private static void OnSymbolChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      if (d is not ListView listView)
        return;

      // Unsubscribing first prevents duplicate handlers when the symbol changes. A null or empty
      // symbol leaves the list detached.
      listView.IsVisibleChanged -= OnIsVisibleChanged;
      listView.Loaded -= OnLoaded;

      if (e.NewValue is not string symbol || symbol.Length == 0)
        return;

      listView.IsVisibleChanged += OnIsVisibleChanged;
      listView.Loaded += OnLoaded;
      ScheduleScroll(listView, symbol);
    }

    private static void OnIsVisibleChanged(
      object sender,
      DependencyPropertyChangedEventArgs e)
    {
      if (sender is ListView listView &&
          listView.IsVisible &&
          GetSymbol(listView) is { Length: > 0 } symbol)
      {
        ScheduleScroll(listView, symbol);
      }
    }

    private static void OnLoaded(object sender, RoutedEventArgs e)
    {
      if (sender is ListView listView &&
          GetSymbol(listView) is { Length: > 0 } symbol)
      {
        ScheduleScroll(listView, symbol);
      }
    }

    private static void ScheduleScroll(ListView listView, string symbol)
    {
      // ContextIdle defers the attempt until pending layout and binding work has run, so the items
      // are more likely to exist.
      listView.Dispatcher.BeginInvoke(
        System.Windows.Threading.DispatcherPriority.ContextIdle,
        new Action(() => ScrollToSymbol(listView, symbol, 8)));
    }

    private static void ScrollToSymbol(
      ListView listView,
      string symbol,
      int remainingAttempts)
    {
      // A scheduled attempt stops if the symbol has changed since it was queued. It also stops
      // while the list is hidden, unloaded or empty. The Loaded and IsVisibleChanged handlers
      // start a fresh attempt later.
      if (!string.Equals(
            GetSymbol(listView),
            symbol,
            StringComparison.OrdinalIgnoreCase) ||
          !listView.IsLoaded ||
          !listView.IsVisible ||
          listView.Items.Count == 0)
      {
        return;
      }

      LocateWatchListViewModel item = null;

      foreach (var currentItem in listView.Items)
      {
        if (
          currentItem is LocateWatchListViewModel locateItem &&
          string.Equals(
            locateItem.Symbol,
            symbol,
            StringComparison.OrdinalIgnoreCase))
        {
          item = locateItem;
          break;
        }
      }

      if (item == null)
      {
        Retry(listView, symbol, remainingAttempts);
        return;
      }

      // ScrollIntoView followed by UpdateLayout realizes the row's container; with virtualization,
      // an off-screen item has no container until then.
      listView.SelectedItem = item;
      listView.ScrollIntoView(item);
      listView.UpdateLayout();

      var container =
        listView.ItemContainerGenerator.ContainerFromItem(item)
        as FrameworkElement;

      if (container == null)
      {
        Retry(listView, symbol, remainingAttempts);
        return;
      }

      // BringIntoView on the whole container rectangle also asks enclosing scroll viewers to show
      // the row.
      container.BringIntoView(new Rect(container.RenderSize));
      listView.UpdateLayout();
    }

    private static void Retry(
      ListView listView,
      string symbol,
      int remainingAttempts)
    {
      // The first attempt starts with 8, so there are at most nine attempts: counts 8 down to 0.
      if (remainingAttempts <= 0)
        return;

      listView.Dispatcher.BeginInvoke(
        System.Windows.Threading.DispatcherPriority.ApplicationIdle,
        new Action(() => ScrollToSymbol(listView, symbol, remainingAttempts - 1)));
    }
  }
}
