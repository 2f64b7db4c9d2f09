/*
 * Picks a scanner grid cell's display template: the Symbol column gets Symbol, a column whose
 * DataContext is a Column with ShowHumanized set gets Humanized, and every other item falls back
 * to Default.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using Column = caltaVan.Core.Columns.Column;

namespace caltaVan.UI.Scanner
{
    public class ScannerCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Default { get; set; }
        public DataTemplate Symbol { get; set; }
        public DataTemplate Humanized { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is EditGridCellData cell)
            {
                // The field name is tested before the DataContext lookup, so the Symbol column
                // gets Symbol even if its Column is humanized.
                if (cell.Column.FieldName == "Symbol")
                {
                    return Symbol;
                }

                Column col = cell.Column.DataContext as Column;

                if (col == null)
                { 
                    return Default;  
                }

                if (col.ShowHumanized)
                {
                    return Humanized;
                }
            }

            return Default;
        }
    }
}
