/*
 * Adds click-to-sort to a ListView whose View is a GridView, using attached properties. Setting
 * IsEnabled to true on the ListView hooks header clicks and Loaded. Clicking the header of a
 * column that has a SortMemberPath replaces the default collection view's sort with one
 * SortDescription and writes SortDirection onto every column, so headers can show which column is
 * sorted. When the list loads with no sort yet, the first column whose path is "Time" is sorted
 * descending. The collection view's SortDescriptions and the per-column SortDirection values are
 * the only state.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace caltaVan.UI.Locates
{
  public static class GridViewSortBehavior
  {
    /// <summary>
    /// Only a ListView reacts to this property; setting it on any other element does nothing.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
      DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(GridViewSortBehavior),
        new PropertyMetadata(false, OnIsEnabledChanged));

    /// <summary>
    /// Set on each GridViewColumn; a null or empty path leaves that column unsortable by clicks and
    /// by the default sort.
    /// </summary>
    public static readonly DependencyProperty SortMemberPathProperty =
      DependencyProperty.RegisterAttached(
        "SortMemberPath",
        typeof(string),
        typeof(GridViewSortBehavior),
        new PropertyMetadata(null));

    /// <summary>
    /// Written by ApplySort: the sort direction on the sorted column and null on every other
    /// column; nothing in this class reads it back.
    /// </summary>
    public static readonly DependencyProperty SortDirectionProperty =
      DependencyProperty.RegisterAttached(
        "SortDirection",
        typeof(ListSortDirection?),
        typeof(GridViewSortBehavior),
        new PropertyMetadata(null));

    /// <summary>
    /// One delegate instance is kept so that AddHandler and RemoveHandler are passed the same
    /// handler.
    /// </summary>
    private static readonly RoutedEventHandler ColumnHeaderClickHandler =
      OnColumnHeaderClick;

    public static bool GetIsEnabled(DependencyObject obj)
      => (bool)obj.GetValue(IsEnabledProperty);

    public static void SetIsEnabled(DependencyObject obj, bool value)
      => obj.SetValue(IsEnabledProperty, value);

    public static string GetSortMemberPath(DependencyObject obj)
      => (string)obj.GetValue(SortMemberPathProperty);

    public static void SetSortMemberPath(DependencyObject obj, string value)
      => obj.SetValue(SortMemberPathProperty, value);

    public static ListSortDirection? GetSortDirection(DependencyObject obj)
      => (ListSortDirection?)obj.GetValue(SortDirectionProperty);

    public static void SetSortDirection(
      DependencyObject obj,
      ListSortDirection? value)
      => obj.SetValue(SortDirectionProperty, value);

    private static void OnIsEnabledChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      if (d is not ListView listView)
        return;

      // Detaching first keeps repeated true assignments from stacking duplicate handlers, and
      // makes a false value just leave everything detached.
      listView.RemoveHandler(
        ButtonBase.ClickEvent,
        ColumnHeaderClickHandler);
      listView.Loaded -= OnListViewLoaded;

      if ((bool)e.NewValue)
      {
        // GridViewColumnHeader derives from ButtonBase, so its Click bubbles up to the ListView.
        // Any other button click inside the list arrives here too and is filtered in
        // OnColumnHeaderClick.
        listView.AddHandler(ButtonBase.ClickEvent, ColumnHeaderClickHandler);
        listView.Loaded += OnListViewLoaded;

        // Loaded has already fired for a list that is loaded, so the default sort is applied
        // immediately.
        if (listView.IsLoaded)
          ApplyDefaultSort(listView);
      }
    }

    private static void OnListViewLoaded(object sender, RoutedEventArgs e)
    {
      if (sender is ListView listView)
        ApplyDefaultSort(listView);
    }

    private static void ApplyDefaultSort(ListView listView)
    {
      if (listView.View is not GridView gridView)
        return;

      var view = CollectionViewSource.GetDefaultView(listView.ItemsSource);

      // An existing sort is kept, so when Loaded fires again after a reload, a column the user
      // picked is not reset to Time.
      if (view == null || view.SortDescriptions.Count > 0)
        return;

      foreach (var column in gridView.Columns)
      {
        if (GetSortMemberPath(column) == "Time")
        {
          ApplySort(
            listView,
            gridView,
            column,
            ListSortDirection.Descending);

          return;
        }
      }
    }

    private static void OnColumnHeaderClick(
      object sender,
      RoutedEventArgs e)
    {
      if (
        sender is not ListView listView ||
        listView.View is not GridView gridView)
      {
        return;
      }

      // Source is the header when the header raised Click; otherwise the visual tree is walked up
      // from the pressed element. Buttons in rows have no header ancestor, yield null and are
      // ignored.
      var clickedColumn =
        (
          e.Source as GridViewColumnHeader
          ?? FindAncestor<GridViewColumnHeader>(
            e.OriginalSource as DependencyObject)
        )?
        .Column;

      if (clickedColumn == null)
        return;

      // A press on a Thumb, such as the resize gripper inside a header, must not change the sort.
      if (FindAncestor<Thumb>(e.OriginalSource as DependencyObject) != null)
        return;

      var sortMemberPath = GetSortMemberPath(clickedColumn);

      if (string.IsNullOrEmpty(sortMemberPath))
        return;

      var view =
        CollectionViewSource.GetDefaultView(listView.ItemsSource);

      if (view == null)
        return;

      // Only the first sort key is checked. Clicking a column that is already ascending flips it
      // to descending; every other case sorts ascending. For example, Time descending, then a
      // click on Time, gives Time ascending; clicking Price while Time is sorted gives Price
      // ascending.
      var direction = ListSortDirection.Ascending;

      if (view.SortDescriptions.Count > 0)
      {
        var currentSort = view.SortDescriptions[0];

        if (
          currentSort.PropertyName == sortMemberPath &&
          currentSort.Direction == ListSortDirection.Ascending)
        {
          direction = ListSortDirection.Descending;
        }
      }

      ApplySort(listView, gridView, clickedColumn, direction);
      // Marking the event handled stops the header click from bubbling past the ListView.
      e.Handled = true;
    }

    /// <summary>
    /// Returns the start element itself if it is a T, and null when the start is null or the root
    /// is reached without a match.
    /// </summary>
    private static T FindAncestor<T>(DependencyObject current)
      where T : DependencyObject
    {
      while (current != null)
      {
        if (current is T ancestor)
          return ancestor;

        current = VisualTreeHelper.GetParent(current);
      }

      return null;
    }

    private static void ApplySort(
      ListView listView,
      GridView gridView,
      GridViewColumn sortedColumn,
      ListSortDirection direction)
    {
      var sortMemberPath = GetSortMemberPath(sortedColumn);

      if (string.IsNullOrEmpty(sortMemberPath))
        return;

      var view = CollectionViewSource.GetDefaultView(listView.ItemsSource);

      if (view == null)
        return;

      // Clearing first means only one sort key is ever active.
      view.SortDescriptions.Clear();
      view.SortDescriptions.Add(
        new SortDescription(sortMemberPath, direction));

      foreach (var column in gridView.Columns)
      {
        SetSortDirection(
          column,
          column == sortedColumn ? direction : null);
      }
    }
  }
}
