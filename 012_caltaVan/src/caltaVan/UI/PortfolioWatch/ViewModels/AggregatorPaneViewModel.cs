/*
 * Keeps a grid's rows in step with one account's aggregated trades and raises an event when the
 * user activates a row. Bind replaces any earlier DynamicData subscription with a new one that
 * turns each trade into an AggregatedTradeDataRow and mirrors adds, updates and removals into the
 * Rows binding list on the supplied scheduler. Column visibility and format conditions come from a
 * ColumnDefinitionProvider seeded with the default-visible column names.
 */
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using caltaVan.Core.Columns;
using caltaVan.UI.PortfolioWatch.Models;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// View model for the aggregated-trades pane.
/// Owns the aggregated-trade grid rows and its column-edit and row-activation commands.
/// </summary>
public sealed class AggregatorPaneViewModel : ObservableObject, IDisposable
{
    private readonly IScheduler _scheduler;
    private bool _open;
    private AggregatedTradeDataRow? _selected;
    private readonly SerialDisposable _subscription = new();

    public AggregatorPaneViewModel(IScheduler scheduler, params string[] defaultVisible)
    {
        _scheduler                = scheduler;
        ColumnDefinitionProvider  = new ColumnDefinitionProvider<AggregatedTradeDataRow>(defaultVisible);
        EditColumnsCommand        = new RelayCommand(() => IsColumnChooserOpen = true);
        ActivateRowCommand        = new RelayCommand<AggregatedTradeDataRow?>(ActivateRow);
    }

    /// <summary>
    /// Raised when the user activates an aggregated-trade row.
    /// </summary>
    public event Action<AggregatedTradeDataRow>? RowActivated;

    public BindingList<AggregatedTradeDataRow> Rows { get; } = new();

    public ColumnDefinitionProvider<AggregatedTradeDataRow> ColumnDefinitionProvider { get; }
    public ColumnDefinitionViewModel ColumnDefinition => ColumnDefinitionProvider.ColumnDefinition;
    public IReadOnlyList<caltaVan.Core.FormatConditions.FormatConditionDefinition> FormatConditions => ColumnDefinitionProvider.FormatConditions;

    public ICommand EditColumnsCommand        { get; }
    public ICommand ToggleAggregatedCommand   { get; } = new RelayCommand(() => { }, () => false);
    public ICommand CancelCommand             { get; } = new RelayCommand(() => { }, () => false);
    public ICommand ReplaceCommand            { get; } = new RelayCommand(() => { }, () => false);
    public ICommand ConfirmReplaceCommand     { get; } = new RelayCommand(() => { }, () => false);
    public ICommand DiscardReplaceCommand     { get; } = new RelayCommand(() => { }, () => false);
    public ICommand ActivateRowCommand        { get; }

    public bool AllowAggregated          => false;
    public bool ShowCancelReplace        => false;
    public bool IsReplacing              => false;
    public bool ExpandOnRowDoubleClick   => false;

    public bool IsColumnChooserOpen
    {
        get => _open;
        set => SetProperty(ref _open, value);
    }

    public AggregatedTradeDataRow? SelectedRow
    {
        get => _selected;
        set => SetProperty(ref _selected, value);
    }

    // ----------------------------------------------------------------
    // Bind & project
    // ----------------------------------------------------------------
    public void Bind(IPortfolioAccount? account)
    {
        // Assigning to the SerialDisposable disposes the old subscription, so rows from the
        // previous account stop arriving before the list is cleared; a null account therefore
        // leaves an empty grid.
        _subscription.Disposable = null;
        Rows.Clear();
        if (account is null) return;

        // TransformWithInlineUpdate builds a row on add and, on update, calls Apply on the
        // existing row instead of replacing it, so SelectedRow and the grid keep referring to the
        // same object. The 50 passed to Bind is the reset threshold: a changeset with more changes
        // than that resets the whole list rather than being applied item by item.
        _subscription.Disposable = account.AllAggregatedTrades
            .Connect()
            .ObserveOn(_scheduler)
            .TransformWithInlineUpdate(CreateRow, (row, trade) => row.Apply(trade))
            .Bind(Rows, 50)
            .Subscribe();
    }

    private void ActivateRow(AggregatedTradeDataRow? row)
    {
        // Activation with no row, such as a null command parameter, is ignored.
        if (row is not null)
            RowActivated?.Invoke(row);
    }

    private static AggregatedTradeDataRow CreateRow(IAggregatedTrade trade)
    {
        // New rows are filled through the same Apply used for later updates, so an added row and
        // an updated row end up populated identically.
        var row = new AggregatedTradeDataRow();
        row.Apply(trade);
        return row;
    }

    public void Dispose() => _subscription.Dispose();
}
