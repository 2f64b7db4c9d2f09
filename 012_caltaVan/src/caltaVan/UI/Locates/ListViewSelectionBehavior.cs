/*
 * Lets a click on an already selected ListView row clear the selection while AllowDeselect is
 * true. The preview mouse-down handler first checks what was pressed. A Control between the
 * pressed element and its row, such as a button in a cell, leaves the click alone. Otherwise, a
 * press on a selected row sets SelectedItem to null and marks the event handled, so the ListView
 * does not select the row again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.UI.Locates
{
  public static class ListViewSelectionBehavior
  {
    public static readonly DependencyProperty AllowDeselectProperty =
      DependencyProperty.RegisterAttached(
        "AllowDeselect",
        typeof(bool),
        typeof(ListViewSelectionBehavior),
        new PropertyMetadata(false, OnAllowDeselectChanged));

    public static bool GetAllowDeselect(DependencyObject obj)
      => (bool)obj.GetValue(AllowDeselectProperty);

    public static void SetAllowDeselect(DependencyObject obj, bool value)
      => obj.SetValue(AllowDeselectProperty, value);

    private static void OnAllowDeselectChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      if (d is not ListView listView)
        return;

      // Always detaching first avoids duplicate subscriptions when the value is set repeatedly.
      listView.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;

      if ((bool)e.NewValue)
        listView.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
    }

    private static void OnPreviewMouseLeftButtonDown(
      object sender,
      MouseButtonEventArgs e)
    {
      if (sender is not ListView listView ||
          e.OriginalSource is not DependencyObject source ||
          IsInteractiveControl(source))
      {
        return;
      }

      // Maps the pressed element to its row container; this is null for empty space below the
      // rows.
      var container = ItemsControl.ContainerFromElement(listView, source) as ListViewItem;

      if (container?.IsSelected != true)
        return;

      listView.SelectedItem = null;
      e.Handled = true;
    }

    /// <summary>
    /// Walks up the visual tree. ListViewItem is itself a Control, so it must be tested first:
    /// reaching the row before any other Control means plain row content (false).
    /// </summary>
    private static bool IsInteractiveControl(DependencyObject source)
    {
      while (source != null)
      {
        if (source is ListViewItem)
          return false;

        if (source is System.Windows.Controls.Control)
          return true;

        source = VisualTreeHelper.GetParent(source);
      }

      return false;
    }
  }
}
