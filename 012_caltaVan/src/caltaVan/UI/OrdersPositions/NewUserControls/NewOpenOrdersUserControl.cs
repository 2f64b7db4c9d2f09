using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.UI.PortfolioWatch.ViewModels;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>The Open Orders window's grid: Portfolio Watch's working orders pane.</summary>
    public class NewOpenOrdersUserControl : PortfolioPaneUserControl<OrdersPaneViewModel>
    {
        public NewOpenOrdersUserControl() : base(WorkingOrders())
        {
        }

        /// <summary>
        /// Portfolio Watch's working orders pane, on the current account, its Cancel and Replace
        /// joined to Portfolio Watch's handlers.
        /// </summary>
        public static PortfolioPane<OrdersPaneViewModel> WorkingOrders()
        {
            var pane = new OrdersPaneViewModel(OrdersPaneKind.Working, PortfolioPane<OrdersPaneViewModel>.UiScheduler, PortfolioWatchViewModel.DefaultOrderColumns);
            WorkingOrdersActions.Join(pane, ServicesUtils.ServiceForView<PortfolioManager>(), ServicesUtils.ServiceForView<IOrderPlacementService>(),
                ServicesUtils.ServiceForView<IClientOrderIdProvider>(), ServicesUtils.ServiceForView<OrderReplacementService>());
            return new(pane, pane.Bind, pane.ColumnDefinitionProvider.ApplyColumnSettings, pane.EditColumnsCommand);
        }
    }
}
