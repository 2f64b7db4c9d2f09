/*
 * Shows one portfolio account's orders in a grid, keeping open or closed orders according to the
 * pane kind and optionally only one symbol. Bind subscribes to the account's order cache through
 * DynamicData, filters it, moves changes onto the given scheduler, turns each order into a
 * PortfolioOrderDataRow that is updated in place, and pushes the rows into Rows. One replace
 * session at a time is held in _replacingRow and _replaceEditor: BeginReplace opens it,
 * TryPrepareReplacement copies the row's draft values into the editor and validates them, and
 * EndReplace or an order update closes it. Cancel, replace and confirm are not carried out here
 * but raised as events for the host.
 */
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio.Interfaces;
using caltaVan.Core.Columns;
using caltaVan.Core.FormatConditions;
using caltaVan.UI.PortfolioWatch.Models;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

public sealed class OrdersPaneViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Column names for a history pane; an instance's initially visible columns come from the
    /// constructor's defaultVisible argument instead.
    /// </summary>
    public static readonly string[] DefaultHistoryColumns =
    [
        "ArrivalTime", "Symbol", "OrderSide", "Shares", "Executed", "OrderType", "LimitPrice", "Route", "OrderStatus"
    ];

    private readonly OrdersPaneKind _kind;
    private readonly System.Reactive.Concurrency.IScheduler _scheduler;
    /// <summary>
    /// Assigning a new Disposable disposes the previous one, so rebinding never leaves two order
    /// feeds writing into Rows.
    /// </summary>
    private readonly SerialDisposable _subscription = new();

    private IPortfolioAccount? _account;
    private PortfolioOrderDataRow? _selectedRow;
    /// <summary>
    /// The single row being edited for replacement; it is set and cleared together with
    /// _replaceEditor.
    /// </summary>
    private PortfolioOrderDataRow? _replacingRow;
    private ReplaceOrderViewModel? _replaceEditor;
    private bool _isColumnChooserOpen;
    private string _symbolFilter = string.Empty;

    public OrdersPaneViewModel(
        OrdersPaneKind kind,
        System.Reactive.Concurrency.IScheduler scheduler,
        params string[] defaultVisible)
    {
        _kind = kind;
        _scheduler = scheduler;

        ColumnDefinitionProvider = new ColumnDefinitionProvider<PortfolioOrderDataRow>(defaultVisible);
        EditColumnsCommand = new RelayCommand(() => IsColumnChooserOpen = true);
        ActivateRowCommand = new RelayCommand<PortfolioOrderDataRow?>(ActivateRow);
        // A null command parameter falls back to SelectedRow, and can-execute checks that same
        // row, which is why the SelectedRow setter re-raises NotifyCanExecuteChanged.
        CancelCommand = new RelayCommand<PortfolioOrderDataRow?>(
            row => CancelRequested?.Invoke(row ?? SelectedRow),
            row => (row ?? SelectedRow)?.CanCancel == true);
        ReplaceCommand = new RelayCommand<PortfolioOrderDataRow?>(
            row => ReplaceRequested?.Invoke(row ?? SelectedRow),
            row => (row ?? SelectedRow)?.CanReplace == true);
        // Ignores its parameter and always confirms the session row held in _replacingRow.
        ConfirmReplaceCommand = new RelayCommand<PortfolioOrderDataRow?>(
            _ => ConfirmReplaceRequested?.Invoke(_replacingRow),
            _ => _replacingRow?.IsReplacing == true);
        DiscardReplaceCommand = new RelayCommand<PortfolioOrderDataRow?>(
            _ => EndReplace(),
            _ => _replacingRow != null);
    }

    public BindingList<PortfolioOrderDataRow> Rows { get; } = new();

    public ColumnDefinitionProvider<PortfolioOrderDataRow> ColumnDefinitionProvider { get; }
    public ColumnDefinitionViewModel ColumnDefinition => ColumnDefinitionProvider.ColumnDefinition;
    public IReadOnlyList<FormatConditionDefinition> FormatConditions => ColumnDefinitionProvider.FormatConditions;

    public ICommand EditColumnsCommand { get; }
    public ICommand ActivateRowCommand { get; }
    public ICommand CancelCommand { get; }
    public ICommand ReplaceCommand { get; }
    public ICommand ConfirmReplaceCommand { get; }
    public ICommand DiscardReplaceCommand { get; }

    /// <summary>
    /// Aggregation is switched off: the command can never execute and AllowAggregated is constantly
    /// false.
    /// </summary>
    public ICommand ToggleAggregatedCommand { get; } = new RelayCommand(() => { }, () => false);
    public bool AllowAggregated => false;

    public bool ShowCancelReplace => _kind == OrdersPaneKind.Working;
    /// <summary>
    /// Both values derive from _replacingRow, so NotifyReplaceSession must run whenever that field
    /// changes.
    /// </summary>
    public bool IsReplacing => _replacingRow != null;
    public bool ExpandOnRowDoubleClick => _replacingRow == null;

    public bool IsColumnChooserOpen
    {
        get => _isColumnChooserOpen;
        set => SetProperty(ref _isColumnChooserOpen, value);
    }

    public PortfolioOrderDataRow? SelectedRow
    {
        get => _selectedRow;
        set
        {
            if (SetProperty(ref _selectedRow, value))
            {
                (CancelCommand as RelayCommand<PortfolioOrderDataRow?>)?.NotifyCanExecuteChanged();
                (ReplaceCommand as RelayCommand<PortfolioOrderDataRow?>)?.NotifyCanExecuteChanged();
            }
        }
    }

    public event Action<PortfolioOrderDataRow?>? CancelRequested;
    public event Action<PortfolioOrderDataRow?>? ReplaceRequested;
    public event Action<PortfolioOrderDataRow?>? ConfirmReplaceRequested;
    public event Action<PortfolioOrderDataRow>? ReplaceEditStarted;
    public event Action<PortfolioOrderDataRow>? RowActivated;

    public void BeginReplace(PortfolioOrderDataRow row, ReplaceOrderViewModel editor)
    {
        // A child order's row is redirected to its parent's row, so the replace session always
        // sits on the parent.
        row = ResolveParentRow(row);
        if (row == null || editor == null)
        {
            return;
        }

        // Starting again on the row already being replaced only re-raises ReplaceEditStarted and
        // keeps its current drafts.
        if (ReferenceEquals(_replacingRow, row) && row.IsReplacing)
        {
            ReplaceEditStarted?.Invoke(row);
            return;
        }

        // Closes any session on another row first, so at most one row is in replace mode.
        EndReplace();
        _replacingRow = row;
        _replaceEditor = editor;
        row.BeginReplace(editor.ShowShares, editor.ShowLimit, editor.ShowStop, editor.Quantity, editor.LimitPrice, editor.StopPrice);
        // ResetItem makes the bound grid redraw the row in its editable state.
        RefreshRow(row);
        NotifyReplaceSession();
        ReplaceEditStarted?.Invoke(row);
    }

    public bool TryPrepareReplacement(PortfolioOrderDataRow? row, out ReplaceOrderViewModel? editor, out string? error)
    {
        editor = _replaceEditor;
        // The passed row is used only if it is in replace mode, and it must also be the session
        // row; otherwise nothing is prepared.
        PortfolioOrderDataRow? target = row?.IsReplacing == true ? row : _replacingRow;
        if (editor == null || target == null || !ReferenceEquals(target, _replacingRow))
        {
            error = "Nothing to replace.";
            return false;
        }

        editor.Quantity = target.DraftQuantity;
        editor.LimitPrice = target.DraftLimitPrice;
        editor.StopPrice = target.DraftStopPrice;

        // A null error from the editor means the drafts are acceptable and the method returns
        // true.
        error = editor.GetConfirmError();
        return error == null;
    }

    public void EndReplace()
    {
        // Nothing happens when no session is open, so calling this repeatedly is harmless.
        if (_replacingRow == null && _replaceEditor == null)
        {
            return;
        }

        // The session fields are cleared before the row is cancelled and redrawn, so IsReplacing
        // is already false when notifications go out.
        PortfolioOrderDataRow? previous = _replacingRow;
        _replacingRow = null;
        _replaceEditor = null;
        if (previous != null)
        {
            previous.CancelReplace();
            RefreshRow(previous);
        }

        NotifyReplaceSession();
    }

    public void SetSymbolFilter(string? symbol)
    {
        // Null becomes empty and the text is trimmed; the comparison ignores case, so switching
        // from "aapl " to "AAPL" does not rebind.
        string normalized = symbol?.Trim() ?? string.Empty;
        if (string.Equals(_symbolFilter, normalized, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        _symbolFilter = normalized;
        // The filter is captured when the subscription is built, so changing it requires a full
        // rebind.
        Bind(_account);
    }

    public void Bind(IPortfolioAccount? account)
    {
        // Rebinding ends any replace session, drops the old subscription and empties Rows; a null
        // account leaves the pane empty.
        EndReplace();
        _account = account;
        _subscription.Disposable = null;
        Rows.Clear();
        if (account == null)
        {
            return;
        }

        // A local copy is captured so the filter lambda keeps the value in force when this
        // subscription was made.
        string filterSymbol = _symbolFilter;
        // Bind with 50 is DynamicData's reset threshold: a batch with more changes than that
        // resets the whole list instead of applying them one by one.
        _subscription.Disposable = account.AllOrders
            .Connect()
            .Filter(order => MatchesKind(order) && MatchesSymbol(order, filterSymbol))
            .ObserveOn(_scheduler)
            .TransformWithInlineUpdate(
                order =>
                {
                    // A row is created only when an order first appears; later changes go through
                    // UpdateRow on the same object, so SelectedRow and the replace session keep
                    // valid references.
                    var row = new PortfolioOrderDataRow();
                    row.Apply(order, null);
                    return row;
                },
                UpdateRow)
            .Bind(Rows, 50)
            .Subscribe();
    }

    public void Dispose() => _subscription.Dispose();

    private void ActivateRow(PortfolioOrderDataRow? row)
    {
        if (row != null)
        {
            RowActivated?.Invoke(row);
        }
    }

    /// <summary>
    /// If an update leaves the session row out of replace mode, the session is dropped without
    /// calling CancelReplace.
    /// </summary>
    private void UpdateRow(PortfolioOrderDataRow row, IPortfolioOrder order)
    {
        row.Apply(order, null);
        if (ReferenceEquals(_replacingRow, row) && !row.IsReplacing)
        {
            _replacingRow = null;
            _replaceEditor = null;
            NotifyReplaceSession();
        }
    }

    /// <summary>
    /// Searches Rows for the row whose Source is the parent order instance; it returns the given
    /// row itself when it is a parent, has no parent, or its parent is not in this pane.
    /// </summary>
    private PortfolioOrderDataRow? ResolveParentRow(PortfolioOrderDataRow? row)
    {
        if (row == null || row.IsParentOrder)
        {
            return row;
        }

        IPortfolioOrder? parent = row.ParentOrder;
        if (parent == null)
        {
            return row;
        }

        for (int i = 0; i < Rows.Count; i++)
        {
            if (ReferenceEquals(Rows[i].Source, parent))
            {
                return Rows[i];
            }
        }

        return row;
    }

    /// <summary>
    /// Rows not present in Rows are ignored.
    /// </summary>
    private void RefreshRow(PortfolioOrderDataRow row)
    {
        int index = Rows.IndexOf(row);
        if (index >= 0)
        {
            Rows.ResetItem(index);
        }
    }

    private void NotifyReplaceSession()
    {
        OnPropertyChanged(nameof(IsReplacing));
        OnPropertyChanged(nameof(ExpandOnRowDoubleClick));
        (ConfirmReplaceCommand as RelayCommand<PortfolioOrderDataRow?>)?.NotifyCanExecuteChanged();
        (DiscardReplaceCommand as RelayCommand<PortfolioOrderDataRow?>)?.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Working keeps open orders, History keeps closed ones, and any other kind keeps all of them.
    /// </summary>
    private bool MatchesKind(IPortfolioOrder order)
    {
        return _kind switch
        {
            OrdersPaneKind.Working => order.IsOpen,
            OrdersPaneKind.History => !order.IsOpen,
            _ => true
        };
    }

    /// <summary>
    /// An empty filter matches everything; otherwise the order must match the filter, ignoring
    /// case, on Symbol, TradedSymbol or RootSymbol, and a null order never matches.
    /// </summary>
    private static bool MatchesSymbol(IPortfolioOrder? order, string symbol) =>
        string.IsNullOrEmpty(symbol)
        || (order != null
            && (EqualsOrdinal(order.Symbol, symbol)
                || EqualsOrdinal(order.TradedSymbol, symbol)
                || EqualsOrdinal(order.RootSymbol, symbol)));

    private static bool EqualsOrdinal(string? left, string right) =>
        string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
}
