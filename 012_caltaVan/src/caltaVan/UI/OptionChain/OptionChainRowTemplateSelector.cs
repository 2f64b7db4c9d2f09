/*
 * Returns the expiration row template for grid rows whose underlying row is an expiration node,
 * but only when that template has been set. Every other row falls back to the base selector's
 * choice.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace caltaVan.UI.OptionChain;

internal sealed class OptionChainRowTemplateSelector : DataTemplateSelector
{
    public DataTemplate? ExpirationRowTemplate { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        if (ExpirationRowTemplate is not null &&
            item is RowData { Row: OptionChainExpirationNode })
        {
            return ExpirationRowTemplate;
        }

        return base.SelectTemplate(item, container);
    }
}
