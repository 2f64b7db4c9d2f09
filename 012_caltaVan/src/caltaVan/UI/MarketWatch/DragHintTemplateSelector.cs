using caltaVan.UI.MarketWatch.Grouping;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.MarketWatch
{
    /// <summary>
    /// Switches the drag-adorner hint card between a group and a symbol template.
    /// content-as-<see cref="GroupingRowViewModel"/> picks the group card,
    /// content-as-<see cref="MarketWatchDataRow"/> picks the symbol card.
    /// </summary>
    internal sealed class DragHintTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? GroupTemplate { get; set; }
        public DataTemplate? SymbolTemplate { get; set; }

        /// <summary>
        /// A matching type with its template left unset falls back to the base selector, as does
        /// any other item type, null included.
        /// </summary>
        public override DataTemplate SelectTemplate(object? item, DependencyObject container)
        {
            return item switch
            {
                GroupingRowViewModel when GroupTemplate is not null => GroupTemplate,
                MarketWatchDataRow when SymbolTemplate is not null => SymbolTemplate,
                _ => base.SelectTemplate(item, container)
            };
        }
    }
}
