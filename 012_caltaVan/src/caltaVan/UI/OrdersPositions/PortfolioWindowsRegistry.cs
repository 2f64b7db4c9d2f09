/*
 * Lists the toolbar Portfolio drop-down's windows and their factories under one key per item. Each
 * entry builds its window only when the factory is called.
 */
using System;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.OrdersPositions;

/// <summary>
/// The windows of the toolbar's "Portfolio" drop-down, each under the key of its item;
/// "OpenPairedPositions" opens the open positions window paired.
/// </summary>
public sealed class PortfolioWindowsRegistry : AbstractComponentRegistry
{
    public PortfolioWindowsRegistry()
    {
        Components =
        [
            Window("OpenOrders", FormTypeEnum.OpenOrdersForm, () => new OpenOrdersForm()),
            Window("OpenPositions", FormTypeEnum.OpenPositionsForm, () => new OpenPositionsForm()),
            Window("OpenPairedPositions", FormTypeEnum.OpenPositionsForm, () => new OpenPositionsForm(true)),
            Window("ClosedPositions", FormTypeEnum.ClosedPositionsForm, () => new ClosedPositionsForm()),
            Window("OrderHistory", FormTypeEnum.OrderHistoryForm, () => new OrderHistoryForm()),
            Window("TradeAggregator", FormTypeEnum.TradeAggregatorForm, () => new TradeAggregatorForm()),
        ];
    }

    /// <summary>
    /// The toolbar key serves as both the component's id and its toolbar key, and the title is the
    /// form type's name. So both open-positions entries share one FormType and title and differ
    /// only by key and by the true passed to the paired window's constructor.
    /// </summary>
    private static ComponentDefinition Window(string toolbarKey, FormTypeEnum formType, Func<BaseForm> create) => new(
        new ComponentId(toolbarKey),
        new DelegateComponentFactory(create),
        new ComponentOptions { FormType = formType, ToolbarKey = toolbarKey, Title = formType.ToString() });
}
