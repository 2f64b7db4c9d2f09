using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>The Trade Aggregator window's grid: Portfolio Watch's aggregator pane.</summary>
    public class NewTradeAggregatorUserControl : PortfolioPaneUserControl<AggregatorPaneViewModel>
    {
        public NewTradeAggregatorUserControl() : base(Aggregator())
        {
        }

        /// <summary>Portfolio Watch's aggregator pane, on the current account.</summary>
        public static PortfolioPane<AggregatorPaneViewModel> Aggregator()
        {
            var pane = new AggregatorPaneViewModel(PortfolioPane<AggregatorPaneViewModel>.UiScheduler, PortfolioWatchViewModel.DefaultAggregatorColumns);
            return new(pane, pane.Bind, pane.ColumnDefinitionProvider.ApplyColumnSettings, pane.EditColumnsCommand);
        }
    }
}
