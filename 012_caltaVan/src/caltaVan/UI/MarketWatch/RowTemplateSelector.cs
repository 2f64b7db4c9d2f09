/*
 * Picks the grouping-row template for grid rows that wrap a GroupingRowViewModel and passes every
 * other row to the base selector.
 */
using DevExpress.Xpf.Grid;
using caltaVan.UI.MarketWatch.Grouping;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.MarketWatch;

internal sealed class RowTemplateSelector : DataTemplateSelector
{
    public DataTemplate GroupingRowTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // If no grouping template has been set, group rows also go to the base selector.
        if (GroupingRowTemplate != null && item is RowData rowData && rowData.Row is GroupingRowViewModel)
            return GroupingRowTemplate;

        return base.SelectTemplate(item, container);
    }
}
