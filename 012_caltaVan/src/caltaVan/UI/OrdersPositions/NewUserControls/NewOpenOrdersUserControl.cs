using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>The Open Orders window's grid: Portfolio Watch's working orders pane.</summary>
    public class NewOpenOrdersUserControl : PortfolioPaneUserControl<OrdersPaneViewModel>
    {
        public NewOpenOrdersUserControl() : base(WorkingOrders())
        {
        }

        /// <summary>Portfolio Watch's working orders pane, on the current account.</summary>
        public static PortfolioPane<OrdersPaneViewModel> WorkingOrders()
        {
            var pane = new OrdersPaneViewModel(OrdersPaneKind.Working, PortfolioPane<OrdersPaneViewModel>.UiScheduler, PortfolioWatchViewModel.DefaultOrderColumns);
            return new(pane, pane.Bind, pane.ColumnDefinitionProvider.ApplyColumnSettings, pane.EditColumnsCommand);
        }
    }
}
