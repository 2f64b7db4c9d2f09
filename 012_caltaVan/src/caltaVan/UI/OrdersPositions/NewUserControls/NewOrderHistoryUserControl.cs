using System.Windows.Forms;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>The Order History window's grid: Portfolio Watch's order history pane.</summary>
    public class NewOrderHistoryUserControl : PortfolioPaneUserControl<OrdersPaneViewModel>
    {
        public NewOrderHistoryUserControl() : base(OrderHistory())
        {
        }

        /// <summary>Set by the window's designer code (to none).</summary>
        public Control CurrentControl { get; set; }

        /// <summary>Portfolio Watch's order history pane, on the current account.</summary>
        public static PortfolioPane<OrdersPaneViewModel> OrderHistory()
        {
            var pane = new OrdersPaneViewModel(OrdersPaneKind.History, PortfolioPane<OrdersPaneViewModel>.UiScheduler, OrdersPaneViewModel.DefaultHistoryColumns);
            return new(pane, pane.Bind, pane.ColumnDefinitionProvider.ApplyColumnSettings, pane.EditColumnsCommand);
        }
    }
}
