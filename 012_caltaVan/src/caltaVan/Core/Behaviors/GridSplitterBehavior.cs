/*
 * Remembers splitter-resized grid sizes across reloads through an attached string key on a
 * GridSplitter. Setting the key subscribes the splitter's DragCompleted and Loaded handlers; after
 * each drag the parent Grid's column and row definition collections are stored in two static
 * dictionaries under the key plus "_Cols" or "_Rows", and on Loaded the stored widths and heights
 * are written back by index. Splitters that share a key share one stored entry.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Media;

namespace caltaVan.Core.Behaviors
{
    public static class GridSplitterBehavior
    {
        public static readonly DependencyProperty PersistKeyProperty =
            DependencyProperty.RegisterAttached("PersistKey", typeof(string), typeof(GridSplitterBehavior),
                new PropertyMetadata(null, OnChanged));

        public static void SetPersistKey(DependencyObject element, string value) =>
            element.SetValue(PersistKeyProperty, value);

        public static string GetPersistKey(DependencyObject element) =>
            (string)element.GetValue(PersistKeyProperty);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GridSplitter gs)
            {
                // Removing before adding keeps a single subscription even when the key is set
                // several times.
                gs.DragCompleted -= OnDragCompleted;
                gs.DragCompleted += OnDragCompleted;

                gs.Loaded -= OnLoaded;
                gs.Loaded += OnLoaded;
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only a Grid that is the splitter's direct visual parent is saved or restored.
            if (sender is not GridSplitter gs || VisualTreeHelper.GetParent(gs) is not Grid parentGrid)
                return;

            string persistKey = GetPersistKey(gs);
            if (parentGrid == null || string.IsNullOrEmpty(persistKey))
                return;

            if (GridColumnDefinitions.TryGetValue(persistKey + "_Cols", out var colDefs))
            {
                // Стандартное копирование: отдаем оригинальные ColumnDefinition
                int count = System.Math.Min(colDefs.Count, parentGrid.ColumnDefinitions.Count);
                for (int i = 0; i < count; i++)
                    parentGrid.ColumnDefinitions[i].Width = colDefs[i].Width;
            }

            if (GridRowDefinitions.TryGetValue(persistKey + "_Rows", out var rowDefs))
            {
                int count = System.Math.Min(rowDefs.Count, parentGrid.RowDefinitions.Count);
                for (int i = 0; i < count; i++)
                    parentGrid.RowDefinitions[i].Height = rowDefs[i].Height;
            }
        }

        private static void OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (sender is not GridSplitter gs || VisualTreeHelper.GetParent(gs) is not Grid parentGrid) return;

            string persistKey = GetPersistKey(gs);
            if (parentGrid == null || string.IsNullOrEmpty(persistKey)) return;

            // Each drag replaces the entry for this key with the grid's current collections.
            GridColumnDefinitions[persistKey + "_Cols"] = parentGrid.ColumnDefinitions;
            GridRowDefinitions[persistKey + "_Rows"] = parentGrid.RowDefinitions;

        }
        public static Dictionary<string, RowDefinitionCollection> GridRowDefinitions = new();
        public static Dictionary<string, ColumnDefinitionCollection> GridColumnDefinitions = new();
    }
}
