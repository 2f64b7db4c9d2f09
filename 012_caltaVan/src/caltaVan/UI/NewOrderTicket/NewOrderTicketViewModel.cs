/*
 * View model for the market-depth ticket: it wraps a TicketViewModel taken from the service
 * provider and holds the grid sizes that NewOrderTicketView applies and captures. The constructor
 * loads the layout values from the component settings through ApplyFromNode. SnapshotSettings
 * writes them back under the same keys, with the time and sales width stored under the
 * RightColumnStar key.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Ticket;
using caltaVan.ViewModels;
using CybeVio;
using System;
using System.Threading.Tasks;

namespace caltaVan.UI.NewOrderTicket
{
    [ComponentDeclaration(
        "NewOrderTicket",
        typeof(NewOrderTicketView),
        SettingsViewType = typeof(TicketSettingsView),
        FormType = FormTypeEnum.NewOrderTicket,
        TypeWindows = TypeWindows.NewOrderTicket,
        ToolbarKey = "NewOrderTicket",
        Title = "Market Depth",
        Aliases = "Level2New",
        HostType = typeof(NewOrderTicketWpfComponent),
        DefaultWidth = 520,
        DefaultHeight = 600,
        RibbonGroup = WpfShellRibbonGroup.Symbol)]
    public class NewOrderTicketViewModel : SymbolViewModel, IDisposable, IZoomViewerViewModelProvider, IComponentSettingsSnapshot, IContextReceiver<ISymbolContext>
    {
        public ZoomViewerViewModel ZoomViewerViewModel { get; } = new ZoomViewerViewModel();
        /// <summary>
        /// Holds the subscription returned by HideZoomOnDefaultScale; it is assigned once in the
        /// constructor and disposed along with the view model.
        /// </summary>
        private readonly System.Reactive.Disposables.SingleAssignmentDisposable _zoomDisposable = new();
        private readonly IDisposable _columnsDisposable;
        private readonly IComponentSettings _settings;

        /// <summary>
        /// These starting values are what ApplyFromNode falls back to when a stored value is not
        /// positive.
        /// </summary>
        public double LeftColumnStar { get; set; } = 9.0;
        public double TimeSalesColumnWidth { get; set; } = DefaultTimeSalesColumnWidth;
        public double DepthChartRowStar { get; set; } = 5.0;
        public double Level2RowStar { get; set; } = 7.0;

        public const double DefaultTimeSalesColumnWidth = 217.0;
        /// <summary>
        /// Stored right-column values at or below 40 are read as old star weights and replaced by
        /// the 217-pixel default; larger values are taken as pixel widths. Example: 3.0 gives 217,
        /// and 250 gives 250.
        /// </summary>
        public const double LegacyStarWeightCeiling = 40.0;
        
        public NewOrderTicketViewModel(IServiceProvider services, IComponentSettings settings)
        {
            // Resolved first, because the lines after it use its time and sales view model and its
            // settings view model.
            TicketVM = services.GetRequiredService<TicketViewModel>();
            _settings = settings;
            _zoomDisposable.Disposable = ZoomViewerViewModel.HideZoomOnDefaultScale();
            // The returned subscription is kept so that Dispose can release it.
            _columnsDisposable = TicketVM.TimeAndSalesVM.ColumnDefinitionProvider.ApplyColumnSettings(settings.Child("TimeAndSalesColumns"));
            TicketVM.TicketSettingsVM.ApplyFromNode(settings);
            ApplyFromNode();
        }

        public override Task ApplyContext(ISymbolContext context)
        {
            // A null context completes at once without reaching the base class.
            if (context == null)
            {
                return Task.CompletedTask;
            }

            return base.ApplyContext(context);
        }

        public override void OnSymbolChanged(string symbol)
        {
            base.OnSymbolChanged(symbol);
            // The symbol is passed on to the ticket after the base class has handled it.
            TicketVM.Symbol = symbol;
        }

        public void Dispose()
        {
            _columnsDisposable.Dispose();
            TicketVM?.Dispose();
            _zoomDisposable.Dispose();
        }
        public TicketViewModel TicketVM { get; }
        
        private void ApplyFromNode()
        {
            // PositiveOr falls back to the current value for zero, negative or NaN input; for
            // example, a stored 0 keeps 9.0.
            LeftColumnStar = PositiveOr(_settings.ValueOf(NewOrderTicketPreferencesEnum.LeftColumnStar, LeftColumnStar), LeftColumnStar);

            var storedRight = _settings.ValueOf(NewOrderTicketPreferencesEnum.RightColumnStar, 0.0);
            TimeSalesColumnWidth = storedRight > LegacyStarWeightCeiling ? storedRight : DefaultTimeSalesColumnWidth;

            DepthChartRowStar = PositiveOr(_settings.ValueOf(NewOrderTicketPreferencesEnum.DepthChartRowStar, DepthChartRowStar), DepthChartRowStar);
            Level2RowStar = PositiveOr(_settings.ValueOf(NewOrderTicketPreferencesEnum.Level2RowStar, Level2RowStar), Level2RowStar);
        }

        public void SnapshotSettings()
        {
            _settings.Set(NewOrderTicketPreferencesEnum.LeftColumnStar, LeftColumnStar);
            // A pixel width is stored under the RightColumnStar key; ApplyFromNode reads it back
            // as a width as long as it is above 40.
            _settings.Set(NewOrderTicketPreferencesEnum.RightColumnStar, TimeSalesColumnWidth);
            _settings.Set(NewOrderTicketPreferencesEnum.DepthChartRowStar, DepthChartRowStar);
            _settings.Set(NewOrderTicketPreferencesEnum.Level2RowStar, Level2RowStar);
            TicketVM.TicketSettingsVM.SnapshotSettings(_settings);
        }

        private static double PositiveOr(double value, double fallback)
        {
            return value > 0 ? value : fallback;
        }
    }
}
