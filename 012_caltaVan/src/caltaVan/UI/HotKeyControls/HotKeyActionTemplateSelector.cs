/*
 * Chooses the WPF data template for a hot key action editor from its Action value, falling back to
 * SelectOneTemplate when the item is not a HotKeyActionEditorContext or the action has no case.
 */
using System.Windows;
using System.Windows.Controls;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls;

public class HotKeyActionTemplateSelector : DataTemplateSelector
{
    public DataTemplate SelectOneTemplate { get; set; } = null!;
    public DataTemplate SimpleGlobalActionTemplate { get; set; } = null!;
    public DataTemplate ToggleMarketDepthsTemplate { get; set; } = null!;
    public DataTemplate ToggleChartsTemplate { get; set; } = null!;
    public DataTemplate OrderActionTemplate { get; set; } = null!;
    public DataTemplate SetupOrSendOrderTemplate { get; set; } = null!;
    public DataTemplate LiquidateTemplate { get; set; } = null!;
    public DataTemplate SymbolLocateTemplate { get; set; } = null!;

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is not HotKeyActionEditorContext hotKeyActionEditor)
            return SelectOneTemplate;

        // Each action maps to one template property, and some pairs share one. ToggleMarketDepths
        // and ToggleCharts use SimpleGlobalActionTemplate when their own template was never
        // assigned, because the properties start as null.
        return hotKeyActionEditor.Action switch {
            HotKeyAction.SelectOne => SelectOneTemplate,
            HotKeyAction.ToggleMarketDepths => ToggleMarketDepthsTemplate ?? SimpleGlobalActionTemplate,
            HotKeyAction.ToggleCharts => ToggleChartsTemplate ?? SimpleGlobalActionTemplate,
            HotKeyAction.AllOrdersAction or HotKeyAction.SymbolOrdersAction => OrderActionTemplate,
            HotKeyAction.SetupOrSendOrder => SetupOrSendOrderTemplate,
            HotKeyAction.LiquidateAll or HotKeyAction.SymbolLiquidate => LiquidateTemplate,
            HotKeyAction.SymbolLocate => SymbolLocateTemplate,
            _ => SelectOneTemplate
        };
    }
}
