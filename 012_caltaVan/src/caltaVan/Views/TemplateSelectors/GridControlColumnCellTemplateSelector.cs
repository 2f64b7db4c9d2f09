/*
 * Picks the cell template for a DevExpress grid cell from the Column object set as that grid
 * column's DataContext. The checks run in a fixed order. Symbol and Enum columns come first and
 * ignore ShowHumanized. Then any humanized column gets Humanized, Decimal and Integer columns get
 * Number, and every other case gets Default.
 */
using DevExpress.Xpf.Grid;
using caltaVan.Core.Columns;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.Views.TemplateSelectors {
    public class GridControlColumnCellTemplateSelector : DataTemplateSelector {
        public DataTemplate Default { get; set; }
        public DataTemplate Symbol { get; set; }
        public DataTemplate Number { get; set; }
        public DataTemplate Humanized { get; set; }
        public DataTemplate Enum { get; set; }

        public override DataTemplate? SelectTemplate(object item, DependencyObject container) {
            var cell = item as EditGridCellData;

            // A null item, or any item that is not an EditGridCellData, falls back to Default.
            if (cell is null) {
                return Default;
            }

            var col = cell.Column.DataContext as Column;

            if (col is null) {
                return Default;
            }

            if (col.Type == ColumnType.Symbol) {
                return Symbol;
            }

            if (col.Type == ColumnType.Enum) {
                return Enum;
            }

            // This check comes after the Symbol and Enum checks, so those types never get
            // Humanized.
            if (col.ShowHumanized) {
                return Humanized;
            }

            // For example, a Decimal column with ShowHumanized false gets Number. The same column
            // with ShowHumanized true was already given Humanized above.
            return col.Type switch {
                ColumnType.Decimal or ColumnType.Integer => Number,
                _ => Default
            };
        }
    }
}
