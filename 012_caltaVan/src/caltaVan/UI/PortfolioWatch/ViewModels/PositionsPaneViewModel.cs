/*
 * Drives one positions grid whose kind (open, closed or paired) is fixed at construction and
 * decides its dataset, its aggregated toggle and whether child legs are included. The constructor
 * builds the column provider and the commands. Bind drops any earlier subscription, clears Rows
 * and subscribes to the dataset chosen from the kind and ShowAggregated. Activating a row, through
 * ActivateRowCommand or NotifyActivated, raises RowActivated for a non-null row. The
 * cancel/replace members are fixed to false, with no-op commands.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Columns;
using caltaVan.Core.FormatConditions;
using caltaVan.UI.PortfolioWatch.Models;
using caltaVan.UI.PortfolioWatch.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Input;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.PositionService;
using RalvoLio.FixAPI.Enums;
using RalvoLio.FixAPI.Orders;

namespace caltaVan.UI.PortfolioWatch.ViewModels
{
    /// <summary>
    /// View model for one positions pane (open, closed or paired). Owns its rows plus the
    /// toolbar/menu actions (column chooser, aggregated toggle, cancel/replace).
    /// </summary>
    public sealed partial class PositionsPaneViewModel : ObservableObject, ITreeListRowUpdateSource, IDisposable
    {
        /// <summary>
        /// Read by Bind, ToggleAggregatedCommand, AllowAggregated and ExpandOnRowDoubleClick, so
        /// one pane cannot change kind later.
        /// </summary>
        private readonly PositionsPaneKind _kind;
        private readonly IScheduler _scheduler;
        /// <summary>
        /// Giving a SerialDisposable a new Disposable disposes the previous one, so at most one
        /// dataset subscription is live at a time.
        /// </summary>
        private readonly SerialDisposable _subscription = new();
        /// <summary>
        /// Exposed read-only through RowUpdates and disposed in Dispose along with the
        /// subscription.
        /// </summary>
        private readonly Subject<IReadOnlyList<object>> _rowUpdates = new();
        private bool _showAggregated;
        private bool _chooserOpen;
        private PortfolioPositionDataRow? _selected;

        /// <summary>
        /// defaultVisible is handed to the column provider as the columns shown at first.
        /// </summary>
        public PositionsPaneViewModel(PositionsPaneKind kind, IScheduler scheduler, params string[] defaultVisible)
        {
            _kind = kind;
            _scheduler = scheduler;
            ColumnDefinitionProvider = new ColumnDefinitionProvider<PortfolioPositionDataRow>(defaultVisible);
            EditColumnsCommand = new RelayCommand(() => IsColumnChooserOpen = true);
            // Runs only for Open panes, matching AllowAggregated; flipping ShowAggregated raises
            // AggregatedChanged through the setter.
            ToggleAggregatedCommand = new RelayCommand(
                () => ShowAggregated = !ShowAggregated,
                () => _kind == PositionsPaneKind.Open);
            ActivateRowCommand = new RelayCommand<PortfolioPositionDataRow>(ActivateRow);
        }

        /// <summary>Raised when the aggregated toggle changes.</summary>
        public event Action? AggregatedChanged;

        /// <summary>Raised when a row is activated.</summary>
        public event Action<PortfolioPositionDataRow>? RowActivated;

        public BindingList<PortfolioPositionDataRow> Rows { get; } = new();
        public ColumnDefinitionProvider<PortfolioPositionDataRow> ColumnDefinitionProvider { get; }
        public ColumnDefinitionViewModel ColumnDefinition => ColumnDefinitionProvider.ColumnDefinition;
        public IReadOnlyList<FormatConditionDefinition> FormatConditions => ColumnDefinitionProvider.FormatConditions;

        /// <summary>Rows (and expanded legs) that changed, so the grid can refresh them.</summary>
        public IObservable<IReadOnlyList<object>> RowUpdates => _rowUpdates.AsObservable();

        public ICommand EditColumnsCommand { get; }
        public ICommand ToggleAggregatedCommand { get; }
        public ICommand ActivateRowCommand { get; }

        public bool AllowAggregated => _kind == PositionsPaneKind.Open;
        public bool ShowCancelReplace => false;
        public bool IsReplacing => false;
        public bool IsColumnChooserOpen { get => _chooserOpen; set => SetProperty(ref _chooserOpen, value); }

        public bool ShowAggregated
        {
            get => _showAggregated;
            set
            {
                // SetProperty returns false when the value is unchanged, so AggregatedChanged
                // fires only on a real change. The setter does not rebind; the new value takes
                // effect on the next Bind call.
                if (SetProperty(ref _showAggregated, value))
                {
                    AggregatedChanged?.Invoke();
                }
            }
        }

        /// <summary>Only the paired grid expands on row double-click.</summary>
        public bool ExpandOnRowDoubleClick => _kind == PositionsPaneKind.Paired;

        public PortfolioPositionDataRow? SelectedRow
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        /// <summary>
        /// Each of these four commands has an empty action and a CanExecute that returns false, so
        /// any control bound to them stays disabled.
        /// </summary>
        public ICommand CancelCommand { get; } = new RelayCommand(() => { }, () => false);
        public ICommand ReplaceCommand { get; } = new RelayCommand(() => { }, () => false);
        public ICommand ConfirmReplaceCommand { get; } = new RelayCommand(() => { }, () => false);
        public ICommand DiscardReplaceCommand { get; } = new RelayCommand(() => { }, () => false);

        /// <summary>Clears the rows and, for a bound account, subscribes to this pane's dataset.</summary>
        public void Bind(IPortfolioAccount? account)
        {
            // Setting null disposes the previous account's subscription before the rows are
            // cleared.
            _subscription.Disposable = null;
            Rows.Clear();
            // With no account the pane stays empty and holds no subscription.
            if (account is null)
            {
                return;
            }
            // Open and Paired panes both show open positions; only Paired asks for child legs.
            var open = _kind != PositionsPaneKind.Closed;
            var includeLegs = _kind == PositionsPaneKind.Paired;
            // For example, Paired reads NormalizedPositions, Open with ShowAggregated reads
            // FlatAggregatedPositions, and Open without it or Closed reads FlatPositions, Closed
            // with open false.
            _subscription.Disposable = _kind switch
            {
                PositionsPaneKind.Paired => Subscribe(account.NormalizedPositions, open, includeLegs),
                PositionsPaneKind.Open when ShowAggregated => Subscribe(account.FlatAggregatedPositions, open, includeLegs),
                _ => Subscribe(account.FlatPositions, open, includeLegs)
            };
        }

        public void Dispose()
        {
            // Disposes the subscription before completing the subject it publishes to.
            _subscription.Dispose();
            _rowUpdates.Dispose();
        }

        /// <summary>
        /// With no selected row this does nothing, because ActivateRow ignores null.
        /// </summary>
        public void NotifyActivated() => ActivateRow(SelectedRow);

        private void ActivateRow(PortfolioPositionDataRow? row)
        {
            if (row is not null)
            {
                RowActivated?.Invoke(row);
            }
        }

        /// <summary>Collects the changed rows, plus their legs when requested.</summary>
        private static IReadOnlyList<object> CollectDirtyRows<TKey>(IChangeSet<PortfolioPositionDataRow, TKey> changes, bool includeLegs)
            where TKey : notnull
        {
            // The list is created only on the first change; an empty change set returns a new
            // empty list.
            List<object>? rows = null;
            foreach (var change in changes)
            {
                (rows ??= new List<object>()).Add(change.Current);
                // For paired panes each changed row is followed by its child legs, so expanded leg
                // rows are refreshed too.
                if (includeLegs)
                {
                    foreach (var leg in change.Current.Children)
                    {
                        rows.Add(leg);
                    }
                }
            }
            return rows ?? new List<object>();
        }

        /// <summary>Builds the display row for a position.</summary>
        private PortfolioPositionDataRow CreateRow(IPortfolioPosition position, bool includeLegs)
        {
            // The row gets the pane's scheduler.
            var row = new PortfolioPositionDataRow(_scheduler);
            // No parent is passed, so a top-level position is its own parent.
            row.Apply(position, parent: null, includeLegs, false);
            return row;
        }
    }
}
