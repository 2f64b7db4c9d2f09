using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.PortfolioWatch.Models;
using caltaVan.UI.PortfolioWatch.ViewModels;
using RalvoLio.DataClient.Portfolio;
using BaseUtils.Markets;
using caltaVan.Context;
using caltaVan.UI.Enums;
using caltaVan.ViewModels;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.OrderHistory;

/// <summary>
/// <see cref="System.Windows.Controls.UserControl"/> host for the order history view.
/// </summary>
public partial class OrderHistoryView : UserControl
{
    public OrderHistoryView()
    {
        InitializeComponent();
    }
}

/// <summary>
/// Host view-model for <see cref="OrderHistoryView"/>. Surfaces the
/// <see cref="OrdersPaneViewModel"/> inside a zoom viewer that is hidden at the
/// default scale, bound to the current portfolio account.
/// </summary>
[ComponentDeclaration(
    "OrderHistoryWpf",
    typeof(OrderHistoryView),
    FormType = FormTypeEnum.OrderHistoryWpf,
    TypeWindows = TypeWindows.OrderHistoryWpf,
    ToolbarKey = "OrderHistoryWpf",
    Title = "Order History",
    DefaultWidth = 720,
    DefaultHeight = 360,
    RibbonGroup = WpfShellRibbonGroup.Account)]
public sealed class OrderHistoryViewModel : SymbolViewModel, IDisposable, IZoomViewerViewModelProvider
{
    private readonly IPortfolioAccountProvider _portfolio;
    private readonly IDisposable _zoomDisposable;
    private readonly CompositeDisposable _lifetime = new();

    /// <summary>
    /// Zoom viewer for the content panel. The zoom control is hidden while the
    /// scale is at its default.
    /// </summary>
    public ZoomViewerViewModel ZoomViewerViewModel { get; } = new();

    public OrderHistoryViewModel(
        IPortfolioAccountProvider portfolio,
        DispatcherScheduler uiScheduler)
    {
        _portfolio = portfolio ?? throw new ArgumentNullException(nameof(portfolio));
        ArgumentNullException.ThrowIfNull(uiScheduler);

        History = new OrdersPaneViewModel(
            OrdersPaneKind.All,
            uiScheduler,
            OrdersPaneViewModel.DefaultHistoryColumns);

        History.RowActivated += OnRowActivated;

        // Account changes arrive on the UI scheduler, so rebinding the grid happens on the
        // dispatcher thread.
        _lifetime.Add(_portfolio.ObserveCurrentAccount()
            .ObserveOn(uiScheduler)
            .Subscribe(OnAccountChanged));

        // Binds the account that is current now, so the grid fills before the first change
        // arrives.
        OnAccountChanged(_portfolio.CurrentAccount);

        _zoomDisposable = ZoomViewerViewModel.HideZoomOnDefaultScale();
    }

    /// <summary>Grid view-model bound by the XAML control.</summary>
    public OrdersPaneViewModel History { get; }

    public override Task ApplyContext(ISymbolContext context)
    {
        // A null context is ignored instead of being passed to the base class.
        if (context == null)
            return Task.CompletedTask;
        return base.ApplyContext(context);
    }

    /// <summary>
    /// Symbol-group change push (see <see cref="ViewModelBase.OnSymbolChanged"/>).
    /// Updates the inner <see cref="OrdersPaneViewModel"/>'s filter so the orders grid
    /// scopes to the new symbol.
    /// </summary>
    public override void OnSymbolChanged(string symbol)
    {
        base.OnSymbolChanged(symbol);
        History.SetSymbolFilter(symbol);
    }

    public void Dispose()
    {
        // Detaching the handler first stops row activations from arriving while the pane is torn
        // down.
        History.RowActivated -= OnRowActivated;
        History.Dispose();
        _lifetime.Dispose();
        _zoomDisposable.Dispose();
    }

    private void OnAccountChanged(IPortfolioAccount? account)
    {
        History.Bind(account);
    }

    private void OnRowActivated(PortfolioOrderDataRow? row)
    {
        // Rows without a usable symbol are ignored, so nothing is sent to linked windows.
        if (row == null)
            return;

        var symbol = ResolveSymbol(row);
        if (string.IsNullOrEmpty(symbol))
            return;

        // With a context host the symbol is sent to the whole group without waiting; otherwise
        // setting Symbol routes it through this view-model alone.
        if (ContextHost != null)
        {
            // Local click in a grouped pane: push the symbol to the group.
            _ = ContextHost.ApplyFromLocalAsync(
                new SymbolContext(symbol, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true));
        }
        else
        {
            // Standalone host — route via the SymbolViewModel default surface.
            Symbol = symbol;
        }
    }

    /// <summary>
    /// Resolves the symbol to push for a row: equities key on <c>Symbol</c>, options and crypto
    /// on <c>TradedSymbol</c>, futures on <c>RootSymbol</c>; anything else falls back to
    /// the row's <c>Symbol</c>.
    /// </summary>
    private static string? ResolveSymbol(PortfolioOrderDataRow row)
    {
        // Uses the parent order when there is one, else the row's source if it is an order; if
        // neither is found, the row's own Symbol is used.
        var order = row.ParentOrder ?? row.Source as IPortfolioOrder;
        return order?.SecurityType switch
        {
            SecurityType.UsEquity => order.Symbol,
            SecurityType.Option => order.TradedSymbol,
            SecurityType.Crypto => order.TradedSymbol,
            SecurityType.Future => order.RootSymbol,
            _ => row.Symbol,
        };
    }
}
