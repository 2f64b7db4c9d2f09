using System;
using caltaVan.UI.PortfolioWatch.Models;
using caltaVan.UI.PortfolioWatch.ViewModels;
using RalvoLio.DataClient.Portfolio;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>
    /// The Open Positions window's grid: Portfolio Watch's open positions pane, or its paired
    /// positions pane when <see cref="IsPaired"/>.
    /// </summary>
    public class NewOpenPositionsUserControl : PortfolioPaneUserControl<PositionsPaneViewModel>
    {
        private bool _isPaired;

        public NewOpenPositionsUserControl() : base(Positions(PositionsPaneKind.Open))
        {
            Pane.RowActivated += OnRowActivated;
        }

        /// <summary>A row of the pane shown was activated (double-click or Enter).</summary>
        public event Action<PortfolioPositionDataRow> RowActivated;

        public bool IsPaired
        {
            get => _isPaired;
            set
            {
                if (_isPaired == value) return;
                _isPaired = value;
                ShowPane(Positions(value ? PositionsPaneKind.Paired : PositionsPaneKind.Open));
                Pane.RowActivated += OnRowActivated;
            }
        }

        private void OnRowActivated(PortfolioPositionDataRow row) => RowActivated?.Invoke(row);

        /// <summary>Portfolio Watch's open (or paired) positions pane, on the current account.</summary>
        public static PortfolioPane<PositionsPaneViewModel> Positions(PositionsPaneKind kind)
        {
            var pane = new PositionsPaneViewModel(kind, PortfolioPane<PositionsPaneViewModel>.UiScheduler, PortfolioWatchViewModel.DefaultPositionColumns);
            // As Portfolio Watch does: the aggregated view (the grid's menu) rebinds the pane.
            pane.AggregatedChanged += () => pane.Bind(ServicesUtils.ServiceForView<PortfolioManager>().CurrentAccount);
            return new(pane, pane.Bind, pane.ColumnDefinitionProvider.ApplyColumnSettings, pane.EditColumnsCommand);
        }
    }
}
