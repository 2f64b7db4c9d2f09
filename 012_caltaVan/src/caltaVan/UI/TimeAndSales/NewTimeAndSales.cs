/*
 * Wraps a time and sales list view model for one symbol. Symbol changes from the host are pushed
 * through a subject into that list. Column layout and ticket settings are applied from the
 * component's settings node at construction and written back when SnapshotSettings is called.
 * Disposal releases the column binding, then the list, then the zoom subscription.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.SettingsUtilityTools;
using caltaVan.ViewModels;

namespace caltaVan.UI.TimeAndSales;

[ComponentDeclaration("TimeAndSales", typeof(NewTimeAndSalesView), SettingsViewType = typeof(TimeAndSalesSettingsView), FormType = FormTypeEnum.TimeSalesForm, TypeWindows = TypeWindows.TimeSales, ToolbarKey = "Time Sale", Title = "Time And Sales", HostType = typeof(TimeAndSalesComponent), DefaultWidth = 360, DefaultHeight = 540, Aliases = "Symbol Time/Sale", RibbonGroup = WpfShellRibbonGroup.Symbol)]
public class NewTimeAndSales : SymbolViewModel, IDisposable, IZoomViewerViewModelProvider, IComponentSettingsSnapshot, IContextReceiver<ISymbolContext>
{
    private readonly SingleAssignmentDisposable _zoomDisposable = new SingleAssignmentDisposable();
    private readonly IDisposable _columnsDisposable;
    private readonly IComponentSettings _settings;
    /// <summary>
    /// Each symbol change is pushed here, and the subject is handed to the list view model as its
    /// symbol source, so OnNext is what feeds it a new symbol.
    /// </summary>
    public Subject<string> SymbolSubject = new Subject<string>();

    public ZoomViewerViewModel ZoomViewerViewModel { get; } = new ZoomViewerViewModel();

    public NewTimeAndSales(IMarketDataProvider marketDataProvider, IUIThreadScheduler scheduler, IComponentSettings settings)
    {
        TimeSalesVm = new TimeAndSalesViewModel(marketDataProvider, scheduler, SymbolSubject, null);
        _zoomDisposable.Disposable = ZoomViewerViewModel.HideZoomOnDefaultScale();
        // Column settings live under the "Columns" child node; the returned disposable is kept so
        // that Dispose can end that binding.
        _columnsDisposable = TimeSalesVm.ColumnDefinitionProvider.ApplyColumnSettings(settings.Child("Columns"));
        // The list's filters (its settings view) are kept in the window's node, as the ticket keeps them.
        _settings = settings;
        TimeSalesVm.TicketSettingsVm.ApplyFromNode(settings);
    }

    public void SnapshotSettings() => TimeSalesVm.TicketSettingsVm.SnapshotSettings(_settings);

    public override Task ApplyContext(ISymbolContext? context)
    {
        // A null context returns at once, so the base never sees null and the current symbol stays
        // as it was.
        if (context is null)
        {
            return Task.CompletedTask;
        }

        return base.ApplyContext(context);
    }


    public override void OnSymbolChanged(string symbol)
    {
        base.OnSymbolChanged(symbol);
        // The base handling runs first, and only then do subscribers of SymbolSubject receive the
        // new symbol.
        SymbolSubject.OnNext(symbol);
    }

    public TimeAndSalesViewModel TimeSalesVm { get; }

    public void Dispose()
    {
        _columnsDisposable.Dispose();
        TimeSalesVm.Dispose();
        _zoomDisposable.Dispose();
    }
}
