using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>The Closed Positions window's grid: Portfolio Watch's closed positions pane.</summary>
    public class NewClosedPositionsUserControl : PortfolioPaneUserControl<PositionsPaneViewModel>
    {
        public NewClosedPositionsUserControl() : base(NewOpenPositionsUserControl.Positions(PositionsPaneKind.Closed))
        {
        }

        /// <summary>Set by the window; Portfolio Watch has one closed positions pane, paired or not.</summary>
        public bool IsPaired { get; set; }
    }
}
