/*
 * Drives a market watch grid: MarketWatchResults holds instrument rows and group rows, nested
 * through ParentRowId links. Each instrument row gets a Level 1 market data subscription and a
 * position subscription for the current account. Symbols arrive from the caption box, symbol
 * changes, the open-positions command and watchlist files. They reach the grid either through the
 * watchlist provider's Add/Remove notifications or through a direct AddRowForInstrument call
 * paired with a silent provider call. Both subscription dictionaries are keyed by symbol, ignoring
 * case, and must be disposed whenever a row is removed, renamed or the list is cleared. Flash
 * mode, group stretching and the whole watchlist are written to the host's settings node, but not
 * while _applyingSettings is set during construction.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using DynamicData.Experimental;
using DynamicData.Kernel;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Columns;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Json;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Enums;
using caltaVan.UI.MarketWatch.Grouping;
using caltaVan.UI.MarketWatch.Grouping.GroupRowEditor;
using caltaVan.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using static caltaVan.UI.MarketWatch.Grouping.GroupingRowDefaults;

namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Registers the view model as the Market Watch component, with its view, settings view, host type
/// and a 500 by 500 default size; the settings snapshot interface lets the host call
/// SnapshotSettings to write the watchlist out.
/// </summary>
[ComponentDeclaration(ComponentNames.MarketWatch,
    typeof(MarketWatchView),
    SettingsViewType = typeof(MarketWatchSettingsView),
    FormType = FormTypeEnum.MarketWatch,
    TypeWindows = TypeWindows.MarketWatch,
    ToolbarKey = ComponentNames.MarketWatch,
    Title = "Market Watch",
    HostType = typeof(MarketWatchComponent),
    DefaultWidth = 500,
    DefaultHeight = 500,
    RibbonGroup = WpfShellRibbonGroup.General)]
public class MarketWatchViewModel : SymbolViewModel, ICaptionSymbolEntry, IZoomViewerViewModelProvider, Core.Settings.IComponentSettingsSnapshot, IDisposable
{
    /// <summary>
    /// Zoom state for the grid; the subscription returned by HideZoomOnDefaultScale is held in
    /// _disposables and ends with the view model.
    /// </summary>
    public ZoomViewerViewModel ZoomViewerViewModel { get; } = new();

    /// <summary>
    /// Filter index 1 selects .wlist files; choosing a .tslist file is what routes
    /// LoadWatchlistFromFile to the legacy parser.
    /// </summary>
    private const string WatchlistFileFilter = "Watchlist files (*.wlist)|*.wlist|Legacy symbol lists (*.tslist)|*.tslist|All files (*.*)|*.*";

    private const string SettingsKey = "MarketWatchData";

    private readonly IComponentSettings _settings;
    private readonly IJsonSerializer _jsonSerializer;
    /// <summary>
    /// Set just before the constructor assigns the default flash mode and cleared after
    /// ApplyFromNode returns; while it is true, property setters and PersistWatchlist skip writing
    /// to _settings, so reading the node back does not rewrite it.
    /// </summary>
    private bool _applyingSettings;

    public FlashUpdateMode FlashUpdateMode
    {
        get => _flashUpdateMode;
        set
        {
            // SetProperty returns false for an unchanged value, so repeating the same mode raises
            // no dependent notifications and writes nothing.
            if (!SetProperty(ref _flashUpdateMode, value))
            {
                return;
            }

            // The flash format names and IsFlashingEnabled are computed from the mode, so the view
            // must be told they changed as well.
            OnPropertyChanged(nameof(IncreaseFlashFormatName));
            OnPropertyChanged(nameof(DecreaseFlashFormatName));
            OnPropertyChanged(nameof(IsFlashingEnabled));

            if (_applyingSettings == false)
            {
                // Both keys are written because ApplyFromNode reads them together, and a false
                // IsFlashingEnabled forces Off whatever mode is stored.
                _settings.Set(nameof(FlashUpdateMode), value);
                _settings.Set(nameof(IsFlashingEnabled), value != FlashUpdateMode.Off);
            }
        }
    }

    public bool ShowGroupsStretched
    {
        get => _showGroupsStretched;
        set
        {
            if (!SetProperty(ref _showGroupsStretched, value))
            {
                return;
            }

            // Same guard as FlashUpdateMode: only changes made after loading are written back to
            // settings.
            if (_applyingSettings == false)
            {
                _settings.Set(nameof(ShowGroupsStretched), value);
            }
        }
    }

    public bool IsFlashingEnabled => FlashUpdateMode != FlashUpdateMode.Off;

    /// <summary>
    /// Foreground mode selects the FG flash formats; Background and Off both use the plain names,
    /// and Off turns flashing off through IsFlashingEnabled instead.
    /// </summary>
    public string IncreaseFlashFormatName => FlashUpdateMode == FlashUpdateMode.Foreground
        ? "Increased-FG"
        : "Increased";

    public string DecreaseFlashFormatName => FlashUpdateMode == FlashUpdateMode.Foreground
        ? "Decreased-FG"
        : "Decreased";

    private readonly MarketDataProviderFacade _marketDataProvider;
    /// <summary>
    /// Live Level 1 subscriptions keyed by symbol, ignoring case, so there is at most one per
    /// symbol; an entry must be disposed before its row is removed or changes symbol.
    /// </summary>
    private readonly Dictionary<string, IDisposable> _instrumentSubscriptions = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Position subscriptions for the current account, keyed the same way; they are rebuilt in full
    /// whenever the account changes.
    /// </summary>
    private readonly Dictionary<string, IDisposable> _positionSubscriptions = new(StringComparer.OrdinalIgnoreCase);
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    /// <summary>
    /// Starts from DefaultDisplayedColumns; the saved column settings are applied on top of these
    /// in the constructor.
    /// </summary>
    private readonly ColumnDefinitionProvider<MarketWatchDataRow> _columnDefinitionProvider = new(DefaultDisplayedColumns);
    private readonly WatchlistProvider _watchlistProvider;
    private readonly CompositeDisposable _disposables;
    /// <summary>
    /// Carries the symbol contexts raised by OnOpenItem; it is also placed in _disposables so it is
    /// disposed with the view model.
    /// </summary>
    private readonly Subject<ISymbolContext> _contextSubject = new();
    private GroupRowEditViewModel _groupEditor;
    private bool _isGroupEditorOpen;
    private MarketWatchDataRow _selectedRow;
    private MarketWatchDataRow _bringIntoViewTarget;
    /// <summary>
    /// Incremented on every reveal, so the property changes even when the same row is revealed
    /// twice in a row and BringIntoViewTarget stays the same.
    /// </summary>
    private long _bringIntoViewRequest;
    /// <summary>
    /// Null while the editor is creating a new group; otherwise the group being edited, which tells
    /// OnAcceptGroupEdit to update it in place instead of adding a row.
    /// </summary>
    private GroupingRowViewModel _editingGroup;
    private FlashUpdateMode _flashUpdateMode;
    private bool _showGroupsStretched;
    /// <summary>
    /// Column paths shown by default, in grid order; nested values use dotted paths such as
    /// LivePricing.LastPrice.
    /// </summary>
    private static readonly string[] DefaultDisplayedColumns =
    {
        nameof(MarketWatchDataRow.Symbol),
        nameof(MarketWatchDataRow.LivePricing) + "." + nameof(InstrumentLivePricingDataRow.DayChanged),
        nameof(MarketWatchDataRow.LivePricing) + "." + nameof(InstrumentLivePricingDataRow.LastPrice),
        nameof(MarketWatchDataRow.LivePricing) + "." + nameof(InstrumentLivePricingDataRow.BidPrice),
        nameof(MarketWatchDataRow.LivePricing) + "." + nameof(InstrumentLivePricingDataRow.AskPrice),
        nameof(MarketWatchDataRow.LivePricing) + "." + nameof(InstrumentLivePricingDataRow.High),
        nameof(MarketWatchDataRow.LivePricing) + "." + nameof(InstrumentLivePricingDataRow.Low),
        nameof(MarketWatchDataRow.InstrumentMetrics) + "." + nameof(InstrumentMetricsDataRow.YearHigh),
        nameof(MarketWatchDataRow.InstrumentMetrics) + "." + nameof(InstrumentMetricsDataRow.YearLow)
    };

    /// <summary>
    /// Builds the commands, subscribes to connection, account and watchlist streams, then restores
    /// flash, grouping and watchlist state from the settings node.
    /// </summary>
    public MarketWatchViewModel(
        IMarketDataProvider marketDataProvider,
        IMarketDataService marketDataService,
        ISchedulerProvider schedulerProvider,
        IJsonSerializer jsonSerializer,
        IPortfolioAccountProvider portfolioAccountProvider,
        DispatcherSynchronizationContext dispatcherSynchronizationContext,
        IComponentSettings settings)
    {
        ArgumentNullException.ThrowIfNull(marketDataProvider);
        ArgumentNullException.ThrowIfNull(schedulerProvider);
        ArgumentNullException.ThrowIfNull(portfolioAccountProvider);
        ArgumentNullException.ThrowIfNull(dispatcherSynchronizationContext);

        // Wraps the raw provider; every Level 1 subscription in this class goes through this
        // facade.
        _marketDataProvider = new(marketDataProvider);
        // A scheduler bound to the UI dispatcher, so the connection and account callbacks below
        // update rows on the UI thread.
        var dispatcherScheduler = schedulerProvider.CreateScheduler(dispatcherSynchronizationContext);

        _jsonSerializer = jsonSerializer;
        _settings = settings;
        _portfolioAccountProvider = portfolioAccountProvider;
        _watchlistProvider = new();
        AddNewInstrumentCommand = new RelayCommand<string>(OnAddNewInstrument);
        AddNewGroupCommand = new RelayCommand(OnAddNewGroup);
        // Commands that take a row reject null in CanExecute; OpenItem also rejects group rows,
        // since a group has no instrument to open.
        EditGroupCommand = new RelayCommand<GroupingRowViewModel>(OnEditGroup, group => group != null);
        AcceptGroupEditCommand = new RelayCommand(OnAcceptGroupEdit);
        CancelGroupEditCommand = new RelayCommand(OnCancelGroupEdit);
        LoadWatchlistCommand = new RelayCommand(OnLoadWatchlist);
        SaveWatchlistCommand = new RelayCommand(OnSaveWatchlist);
        ExpandAllGroupsCommand = new RelayCommand(() => SetAllGroupsExpanded(true));
        CollapseAllGroupsCommand = new RelayCommand(() => SetAllGroupsExpanded(false));
        OpenItemCommand = new RelayCommand<MarketWatchDataRow>(OnOpenItem, row => row != null && row is not GroupingRowViewModel);
        DeleteRowCommand = new RelayCommand<MarketWatchDataRow>(OnDeleteRow, row => row != null);
        InsertOpenPositionsCommand = new RelayCommand(OnInsertOpenPositions);
        MarketWatchResults = [];
        ColumnDefinition = _columnDefinitionProvider.ColumnDefinition;
        // A separate observable copy of the column list for the view to bind to.
        Columns = new(ColumnDefinition.Columns);
        // Raised before the default flash mode is assigned, so Background is not written to
        // settings as though the user had chosen it.
        _applyingSettings = true;
        FlashUpdateMode = FlashUpdateMode.Background;
        _disposables =
        [
            marketDataService.ConnectionPhaseObservable.ObserveOn(dispatcherScheduler).Subscribe(connectionPhase =>
            {
                if (connectionPhase is ConnectionPhase.Connected)
                {
                    // After a reconnect the bindings are reset so the grid refreshes every row.
                    MarketWatchResults.ResetBindings();
                }
            }),
            _portfolioAccountProvider.ObserveCurrentAccount().ObserveOn(dispatcherScheduler)
                .Subscribe(_ => ResubscribeAllPositions()),
            _watchlistProvider.Notifications.Subscribe(OnWatchlistNotification),
            _contextSubject,
            ZoomViewerViewModel.HideZoomOnDefaultScale(),
            _columnDefinitionProvider.ApplyColumnSettings(_settings.Child("Columns"))
        ];

        // Apply the persisted list before flipping _applyingSettings off, so
        // watchlist mutations triggered during load don't immediately try to
        // persist themselves back to disk.
        ApplyFromNode();
        _applyingSettings = false;
    }

    public ColumnDefinitionViewModel ColumnDefinition { get; }

    public ObservableCollection<Column> Columns { get; }

    /// <summary>
    /// Exposes the subject only as an observable, so consumers can listen for contexts but cannot
    /// push them.
    /// </summary>
    public IObservable<ISymbolContext> CurrentSymbolContext => _contextSubject.AsObservable();
    public ICommand AddNewInstrumentCommand { get; }
    public ICommand AddNewGroupCommand { get; }
    public ICommand EditGroupCommand { get; }
    public ICommand AcceptGroupEditCommand { get; }
    public ICommand CancelGroupEditCommand { get; }
    public ICommand LoadWatchlistCommand { get; }
    public ICommand SaveWatchlistCommand { get; }
    public ICommand ExpandAllGroupsCommand { get; }
    public ICommand CollapseAllGroupsCommand { get; }
    public ICommand OpenItemCommand { get; }
    public ICommand DeleteRowCommand { get; }
    public ICommand InsertOpenPositionsCommand { get; }
    public MarketWatchResults MarketWatchResults { get; }

    public GroupRowEditViewModel GroupEditor
    {
        get => _groupEditor;
        set => SetProperty(ref _groupEditor, value);
    }

    public bool IsGroupEditorOpen
    {
        get => _isGroupEditorOpen;
        set => SetProperty(ref _isGroupEditorOpen, value);
    }

    public MarketWatchDataRow SelectedRow
    {
        get => _selectedRow;
        set
        {
            if (SetProperty(ref _selectedRow, value))
            {
                // Selection changes re-evaluate DeleteRowCommand's CanExecute.
                DeleteRowCommand.To<RelayCommand<MarketWatchDataRow>>().NotifyCanExecuteChanged();
            }
        }
    }

    public MarketWatchDataRow BringIntoViewTarget
    {
        get => _bringIntoViewTarget;
        private set => SetProperty(ref _bringIntoViewTarget, value);
    }

    public long BringIntoViewRequest
    {
        get => _bringIntoViewRequest;
        private set => SetProperty(ref _bringIntoViewRequest, value);
    }

    /// <summary>
    /// Completes at once without reading the context; symbols reach this view model through
    /// OnSymbolChanged and OnCaptionSymbolEntered.
    /// </summary>
    public override Task ApplyContext(ISymbolContext context)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// A symbol typed into the caption is added to the watchlist, or revealed if a row for it
    /// already exists.
    /// </summary>
    public void OnCaptionSymbolEntered(string symbol)
    {
        if (AddNewInstrumentCommand.CanExecute(symbol))
        {
            AddNewInstrumentCommand.Execute(symbol);
        }
    }

    public override void OnSymbolChanged(string symbol)
    {
        // Symbol changes raised while a context is being applied are ignored, so applying a
        // context does not add symbols to the list.
        if (ApplyingContext)
        {
            return;
        }

        if (AddNewInstrumentCommand.CanExecute(symbol))
        {
            AddNewInstrumentCommand.Execute(symbol);
        }
    }

    public void LoadWatchlistFromFile(string filePath)
    {
        try
        {
            // The file is parsed before ClearWatchlist runs, so a file that fails to parse leaves
            // the current list untouched; errors are logged and reported in a message box.
            if (IsLegacyTslistFile(filePath))
            {
                var tslistEntries = TslistFileParser.ParseFile(filePath);
                ClearWatchlist();
                ApplyTslistEntries(tslistEntries);
                // Writes the new list to the settings node right away; loading fills rows
                // silently, so no notification would persist it.
                PersistWatchlist();
            }
            else
            {
                var document = WatchlistFileSerializer.ReadFile(filePath);
                ClearWatchlist();
                ApplyWatchlistDocument(document);
                PersistWatchlist();
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            System.Windows.MessageBox.Show("An error occurred loading watchlist file, a description of the error was logged.", "Error Loading File", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
    }

    /// <summary>
    /// Serializes the current rows to the chosen path; failures are logged and reported, and the
    /// list itself is never changed.
    /// </summary>
    public void SaveWatchlistToFile(string filePath)
    {
        try
        {
            var document = WatchlistFileSerializer.FromRows(MarketWatchResults);
            WatchlistFileSerializer.WriteFile(filePath, document);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            System.Windows.MessageBox.Show("An error occurred saving watchlist file, a description of the error was logged.", "Error Saving File", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
    }

    /// <summary>
    /// Reads the flash mode, group layout and watchlist out of the settings node owned by the host (see
    /// <see cref="caltaVan.Core.Settings.IComponentSettings"/>).
    /// </summary>
    private void ApplyFromNode()
    {
        // Flash settings are applied only when either key is stored; otherwise the Background
        // default set in the constructor stays.
        if (_settings.HasValue(nameof(IsFlashingEnabled)) || _settings.HasValue(nameof(FlashUpdateMode)))
        {
            var isFlashingEnabled = _settings.ValueOf(nameof(IsFlashingEnabled), true);
            var flashUpdateMode = _settings.ValueOf(nameof(FlashUpdateMode), FlashUpdateMode.Background);
            // With IsFlashingEnabled true and stored mode Off the result is Background, so an
            // enabled flag never leaves flashing off; true with Foreground gives Foreground, and
            // false gives Off whatever mode is stored.
            FlashUpdateMode = isFlashingEnabled
                ? flashUpdateMode == FlashUpdateMode.Off ? FlashUpdateMode.Background : flashUpdateMode
                : FlashUpdateMode.Off;
        }

        if (_settings.HasValue(nameof(ShowGroupsStretched)))
        {
            ShowGroupsStretched = _settings.ValueOf(nameof(ShowGroupsStretched), false);
        }

        // The watchlist may be stored as a JSON string value, as PersistWatchlist writes it, or as
        // a child node, which is turned into JSON before it is deserialized.
        const string key = "Watchlist";

        try
        {
            WatchlistFileDocument? document = null;
            if (_settings.HasValue(key))
            {
                var json = _settings.ValueOf<string>(key, null);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    document = _jsonSerializer.FromJson<WatchlistFileDocument>(json);
                }
            }
            else
            {
                var child = _settings.Find(key);
                if (child != null)
                {
                    document = _jsonSerializer.FromJson<WatchlistFileDocument>(child.ToJson());
                }
            }

            // Only a document with at least one row replaces the list; a missing, blank or empty
            // document leaves it as it is.
            if (document?.Rows is { Count: > 0 })
            {
                ClearWatchlist();
                ApplyWatchlistDocument(document);
            }
        }
        catch (Exception ex)
        {
            // A stored watchlist that can't be read is only logged, so construction still
            // completes.
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Hook for the host to capture state; it writes the current watchlist into the settings node.
    /// </summary>
    public void SnapshotSettings()
    {
        PersistWatchlist();
    }

    private void PersistWatchlist()
    {
        if (_applyingSettings)
        {
            // Don't write back while we're still reading the existing snapshot in.
            return;
        }

        try
        {
            var document = WatchlistFileSerializer.FromRows(MarketWatchResults);
            const string key = "Watchlist";
            // Removing first clears whichever form was stored, value or child node, before the
            // JSON string is set.
            _settings.Remove(key);
            _settings.Set(key, _jsonSerializer.ToJson(document));
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// The per-symbol subscriptions are disposed before the shared disposables and the results
    /// collection.
    /// </summary>
    public void Dispose()
    {
        DisposeAllInstrumentSubscriptions();
        DisposeAllPositionSubscriptions();
        _disposables.Dispose();
        MarketWatchResults.Dispose();
    }

    /// <summary>
    /// Blank input is ignored; the symbol is trimmed but keeps its case, and the duplicate check
    /// ignores case, so entering abc finds an existing ABC row and reveals it.
    /// </summary>
    private void OnAddNewInstrument(string symbol)
    {
        if (string.IsNullOrWhiteSpace(symbol))
        {
            return;
        }

        symbol = symbol.Trim();

        var existingRow = FindSymbolRow(symbol);
        if (existingRow != null)
        {
            RevealExistingSymbol(existingRow);
            return;
        }

        // Only the provider is updated here; the row itself is built by AddRowForInstrument when
        // OnWatchlistNotification handles an Add notification.
        _watchlistProvider.Add(new(symbol));
    }

    /// <summary>
    /// Searches instrument rows only and compares Symbol without regard to case; group rows never
    /// match.
    /// </summary>
    private MarketWatchDataRow? FindSymbolRow(string symbol)
    {
        return MarketWatchResults
            .FirstOrDefault(row => row is not GroupingRowViewModel &&
                                   string.Equals(row.Symbol, symbol, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Expands collapsed ancestor groups, selects the row, sets it as the target and bumps the
    /// request counter so the view is asked to scroll to it.
    /// </summary>
    private void RevealExistingSymbol(MarketWatchDataRow row)
    {
        ExpandAncestorGroups(row);
        SelectedRow = row;
        BringIntoViewTarget = row;
        BringIntoViewRequest++;
    }

    /// <summary>
    /// Walks ParentRowId links upward until it reaches 0, the top level, or an id with no row; a
    /// row in group 7 nested in group 3 expands 7, then 3. Bindings are reset once at the end, and
    /// only if some group was actually collapsed.
    /// </summary>
    private void ExpandAncestorGroups(MarketWatchDataRow row)
    {
        var parentId = row.ParentRowId;
        var changed = false;

        while (parentId != 0)
        {
            var parent = MarketWatchResults.FirstOrDefault(r => r.RowId == parentId);
            if (parent == null)
            {
                break;
            }

            if (parent is GroupingRowViewModel group && group.IsExpanded == false)
            {
                group.IsExpanded = true;
                changed = true;
            }

            parentId = parent.ParentRowId;
        }

        if (changed)
        {
            MarketWatchResults.ResetBindings();
        }
    }

    private void OnOpenItem(MarketWatchDataRow row)
    {
        if (row is GroupingRowViewModel or null)
        {
            return;
        }

        // The instrument's symbol is preferred and the row's Symbol is the fallback; if both are
        // blank nothing is published.
        var symbol = row.Instrument.Symbol;
        if (string.IsNullOrWhiteSpace(symbol))
        {
            symbol = row.Symbol;
        }

        if (string.IsNullOrWhiteSpace(symbol))
        {
            return;
        }

        // The context goes to this view model's own observers, and the symbol is also published to
        // the context host.
        _contextSubject.OnNext(new SymbolContext(symbol, GroupSymbolChangeStatus.NoChartsRequested, true));
        Context.ContextHostPublish.PublishSymbol(this, symbol);
    }

    private void OnDeleteRow(MarketWatchDataRow row)
    {
        switch (row)
        {
            case null:
                return;
            case GroupingRowViewModel group:
                DeleteGroupAndDescendants(group);
                break;
            default:
                DeleteSymbolRow(row);
                break;
        }
    }

    /// <summary>
    /// Collects the group and every row beneath it at any depth, sends instrument rows through the
    /// provider, whose Remove notifications are handled by RemoveRowForInstrument, and removes
    /// group rows directly.
    /// </summary>
    private void DeleteGroupAndDescendants(GroupingRowViewModel group)
    {
        // ToList takes a snapshot first, because the removals below change MarketWatchResults,
        // which the query would otherwise still be enumerating.
        var removedRows = MarketWatchResults
            .Where(row => row.RowId == group.RowId || IsDescendantOf(row, group.RowId))
            .ToList();

        foreach (var instrumentRow in removedRows.Where(row => row is not GroupingRowViewModel))
        {
            _watchlistProvider.Remove(instrumentRow.Instrument);
        }

        // Group rows have no provider entry, so they are removed from the results directly, in
        // reverse of their snapshot order.
        foreach (var groupRow in removedRows.OfType<GroupingRowViewModel>().Reverse())
        {
            MarketWatchResults.Remove(groupRow);
        }

        // Persists once more after the group rows are gone, since their removal never passes
        // through a provider notification.
        PersistWatchlist();

        if (SelectedRow != null && removedRows.Contains(SelectedRow))
        {
            SelectedRow = null;
        }
    }

    /// <summary>
    /// Follows parent links upward from the row; it returns true as soon as the ancestor id
    /// appears, and false at the top level (0) or when a parent id has no row.
    /// </summary>
    private bool IsDescendantOf(MarketWatchDataRow row, int ancestorRowId)
    {
        var parentId = row.ParentRowId;
        while (parentId != 0)
        {
            if (parentId == ancestorRowId)
            {
                return true;
            }

            var parent = MarketWatchResults.FirstOrDefault(r => r.RowId == parentId);
            if (parent == null)
            {
                return false;
            }

            parentId = parent.ParentRowId;
        }

        return false;
    }

    /// <summary>
    /// Removal through the provider drives the row removal; the selection is cleared here because
    /// the selected row is going away.
    /// </summary>
    private void DeleteSymbolRow(MarketWatchDataRow row)
    {
        if (row is GroupingRowViewModel or null)
        {
            return;
        }

        var instrument = row.Instrument;
        _watchlistProvider.Remove(instrument);

        if (SelectedRow == row)
        {
            SelectedRow = null;
        }
    }

    private void OnAddNewGroup()
    {
        OpenGroupEditor(GroupRowEditViewModel.ForNewGroup());
    }

    /// <summary>
    /// Symbols are trimmed, uppercased and deduplicated, so ' abc' and 'ABC ' become one ABC.
    /// Whenever at least one symbol exists, a group labelled with the local time is created, even
    /// if every symbol is already listed and gets skipped.
    /// </summary>
    private void OnInsertOpenPositions()
    {
        var openPositions = _portfolioAccountProvider.OpenPositionInstruments()
            .Where(symbol => !string.IsNullOrWhiteSpace(symbol))
            .Select(symbol => symbol.Trim().ToUpperInvariant())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        if (openPositions.Count == 0)
        {
            System.Windows.MessageBox.Show("There are no open positions to insert.", "Insert Open Positions", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            return;
        }

        var openPositionsGroup = $"Open Positions {DateTime.Now:yyyy-MM-dd h:mm tt}".AsDefaultGroupRow(MarketWatchResults.AllocateRowId());
        MarketWatchResults.AddGroup(openPositionsGroup);

        foreach (var symbol in openPositions)
        {
            var instrument = new MarketInstrument(symbol);
            // Symbols that are already listed keep their existing row and group.
            if (MarketWatchResults.GetByInstrument(instrument) != null)
            {
                continue;
            }

            AddRowForInstrument(instrument, openPositionsGroup.RowId);
            // The row already sits under the new group, so the provider is updated silently; an
            // Add notification would try to build a top-level row.
            _watchlistProvider.AddSilently(instrument);
        }

        // One persist covers the whole batch, because the silent adds raise no notifications.
        PersistWatchlist();
    }

    private void OnEditGroup(GroupingRowViewModel group)
    {
        if (group == null)
        {
            return;
        }

        OpenGroupEditor(GroupRowEditViewModel.ForExistingGroup(group), group);
    }

    /// <summary>
    /// Omitting editingGroup means the editor is creating a new group.
    /// </summary>
    private void OpenGroupEditor(GroupRowEditViewModel editor, GroupingRowViewModel editingGroup = null)
    {
        _editingGroup = editingGroup;
        GroupEditor = editor;
        IsGroupEditorOpen = true;
    }

    private void OnAcceptGroupEdit()
    {
        if (GroupEditor == null)
        {
            return;
        }

        // When validation fails, the editor stays open and its error message is shown.
        if (GroupEditor.TryAccept(out var error) == false)
        {
            System.Windows.MessageBox.Show(error, GroupEditor.Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return;
        }

        if (_editingGroup == null)
        {
            // New groups get a freshly allocated row id; existing groups are updated in place and
            // keep their id.
            MarketWatchResults.AddGroup(GroupEditor.CreateGroupingRow(MarketWatchResults.AllocateRowId()));
        }
        else
        {
            GroupEditor.ApplyTo(_editingGroup);
        }
        // Persists before closing, so the saved watchlist includes the new or changed group.
        PersistWatchlist();

        CloseGroupEditor();
    }

    private void OnCancelGroupEdit()
    {
        CloseGroupEditor();
    }

    private void CloseGroupEditor()
    {
        IsGroupEditorOpen = false;
        GroupEditor = null;
        _editingGroup = null;
    }

    /// <summary>
    /// Sets the flag on every group, then resets bindings once so the grid shows the change.
    /// </summary>
    private void SetAllGroupsExpanded(bool isExpanded)
    {
        foreach (var group in MarketWatchResults.OfType<GroupingRowViewModel>())
        {
            group.IsExpanded = isExpanded;
        }

        MarketWatchResults.ResetBindings();
    }

    private void OnLoadWatchlist()
    {
        // Opens in the watchlist library folder, which GetWatchlistLibraryPath creates if it is
        // missing.
        var dialog = new Microsoft.Win32.OpenFileDialog
        {
            Filter = WatchlistFileFilter,
            FilterIndex = 1,
            RestoreDirectory = true,
            InitialDirectory = GetWatchlistLibraryPath()
        };

        if (dialog.ShowDialog() != true)
        {
            return;
        }

        LoadWatchlistFromFile(dialog.FileName);
    }

    private void OnSaveWatchlist()
    {
        // Saving offers only .wlist; AddExtension appends it when the user types a name without an
        // extension.
        const string Ext = ".wlist";
        const string Filter = "Watchlist files (*" + Ext + ")|*" + Ext + "|All files (*.*)|*.*";
        var dialog = new Microsoft.Win32.SaveFileDialog
        {
            Filter = Filter,
            DefaultExt = Ext,
            AddExtension = true,
            FilterIndex = 1,
            RestoreDirectory = true,
            InitialDirectory = GetWatchlistLibraryPath()
        };

        if (dialog.ShowDialog() != true)
        {
            return;
        }

        SaveWatchlistToFile(dialog.FileName);
    }

    /// <summary>
    /// Only a .tslist extension, in any case, goes to the legacy parser; every other extension is
    /// read as a watchlist document.
    /// </summary>
    private static bool IsLegacyTslistFile(string filePath)
    {
        return Path.GetExtension(filePath).Equals(".tslist", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Tslist entries are flat: each group entry opens a new top-level group, and the symbol
    /// entries after it go under the latest group. Symbols before the first group go to the top
    /// level (0); A, group G, B, C puts A at the top and B and C under G.
    /// </summary>
    private void ApplyTslistEntries(IReadOnlyList<TslistEntry> entries)
    {
        int? currentGroupRowId = null;

        foreach (var entry in entries)
        {
            switch (entry.Kind)
            {
                case TslistEntryKind.Group:
                    var group = entry.Value.AsDefaultGroupRow(MarketWatchResults.AllocateRowId());
                    MarketWatchResults.AddGroup(group);
                    currentGroupRowId = group.RowId;
                    break;
                default:
                    var parentRowId = currentGroupRowId ?? 0;
                    var instrument = new MarketInstrument(entry.Value);
                    AddRowForInstrument(instrument, parentRowId);
                    _watchlistProvider.AddSilently(instrument);
                    break;
            }
        }
    }

    /// <summary>
    /// Groups and instrument rows keep the row and parent ids stored in the document, so the tree
    /// comes back as saved; rows with a blank symbol are skipped, and symbols are trimmed and
    /// uppercased.
    /// </summary>
    private void ApplyWatchlistDocument(WatchlistFileDocument document)
    {
        foreach (var file in document.Rows)
        {
            if (string.Equals(file.Kind, "group", StringComparison.OrdinalIgnoreCase))
            {
                // A missing label becomes empty and a blank style becomes custom; colors are
                // parsed with the grouping defaults as fallbacks.
                var group = new GroupingRowViewModel
                {
                    RowId = file.RowId,
                    ParentRowId = file.ParentRowId,
                    IsExpanded = file.IsExpanded,
                    Label = file.Label ?? string.Empty,
                    StyleId = string.IsNullOrWhiteSpace(file.StyleId) ? "custom" : file.StyleId,
                    BackgroundColor = WatchlistFileSerializer.AsColor(file.BackgroundColor, DefaultBackgroundColor),
                    ForegroundColor = WatchlistFileSerializer.AsColor(file.ForegroundColor, DefaultForegroundColor)
                };

                MarketWatchResults.AddGroup(group);
                continue;
            }

            if (string.IsNullOrWhiteSpace(file.Symbol))
            {
                continue;
            }

            var instrument = new MarketInstrument(file.Symbol.Trim().ToUpperInvariant());
            AddRowForInstrument(instrument, file.ParentRowId, file.RowId, file.IsExpanded);
            _watchlistProvider.AddSilently(instrument);
        }

        // Runs after every row with an id from the file has been added, so the allocator is synced
        // with those ids before any new one is handed out.
        MarketWatchResults.SyncNextRowId();
    }

    /// <summary>
    /// Unhooks SymbolEdited from every row and drops both subscription sets before emptying the
    /// list, so no handler or live feed stays on removed rows; the provider is cleared silently, so
    /// no Remove notifications follow.
    /// </summary>
    private void ClearWatchlist()
    {
        foreach (var row in MarketWatchResults)
        {
            row.SymbolEdited -= OnRowSymbolEdited;
        }

        DisposeAllInstrumentSubscriptions();
        DisposeAllPositionSubscriptions();
        MarketWatchResults.Clear();
        _watchlistProvider.ClearSilently();
    }

    /// <summary>
    /// Creates the folder on first use, so both file dialogs can open in it.
    /// </summary>
    private static string GetWatchlistLibraryPath()
    {
        var path = Path.Combine(Global.ApplicationUserFiles, "UI", "WatchList", "Library");
        if (Directory.Exists(path) == false)
        {
            Directory.CreateDirectory(path);
        }

        return path;
    }

    private void OnWatchlistNotification(Notification notification)
    {
        // Notification kinds other than Add and Remove are ignored.
        switch (notification.Kind)
        {
            case NotificationKind.Add:
                AddRowForInstrument(notification.Instrument);
                PersistWatchlist();
                break;
            case NotificationKind.Remove:
                RemoveRowForInstrument(notification.Instrument);
                PersistWatchlist();
                break;
        }
    }

    /// <summary>
    /// Does nothing if the instrument already has a row. A new row gets an allocated id unless the
    /// caller supplies one from a file, hooks SymbolEdited, and starts its Level 1 and position
    /// subscriptions.
    /// </summary>
    private void AddRowForInstrument(MarketInstrument instrument, int parentRowId = 0, int? rowId = null, bool isExpanded = true)
    {
        if (MarketWatchResults.GetByInstrument(instrument) != null)
        {
            return;
        }

        var row = new MarketWatchDataRow(instrument)
        {
            RowId = rowId ?? MarketWatchResults.AllocateRowId(),
            ParentRowId = parentRowId,
            IsExpanded = isExpanded
        };
        row.SymbolEdited += OnRowSymbolEdited;
        MarketWatchResults.AddInstrumentRow(row);
        SubscribeInstrument(row);
    }

    /// <summary>
    /// Handles a symbol typed into a row's cell: it either reverts the display, reveals a
    /// duplicate, or moves the row and its feeds to the new symbol.
    /// </summary>
    private void OnRowSymbolEdited(object sender, string symbol)
    {
        if (sender is not MarketWatchDataRow row || row is GroupingRowViewModel)
        {
            return;
        }

        // Normalizes to trimmed uppercase, and null becomes empty.
        var normalizedSymbol = symbol?.Trim().ToUpperInvariant() ?? string.Empty;
        var currentSymbol = row.Instrument.Symbol ?? string.Empty;
        // An empty edit, or the same symbol in a different case, keeps the current instrument.
        if (string.IsNullOrEmpty(normalizedSymbol) || string.Equals(currentSymbol, normalizedSymbol, StringComparison.OrdinalIgnoreCase))
        {
            // Re-publish symbol to clamp back invalid edits (e.g. empty).
            if (!string.Equals(currentSymbol, symbol, StringComparison.Ordinal))
            {
                row.NotifySymbolChanged();
            }

            return;
        }

        // Renaming to a symbol that another row already shows reverts this row's display and
        // reveals the other row instead.
        var existingRow = FindSymbolRow(normalizedSymbol);
        if (existingRow != null && !ReferenceEquals(existingRow, row))
        {
            row.NotifySymbolChanged();
            RevealExistingSymbol(existingRow);
            return;
        }

        var oldInstrument = row.Instrument;

        // The old subscriptions are dropped before the instrument changes, because they are keyed
        // by the old symbol.
        DisposeInstrumentSubscription(oldInstrument.Symbol);
        DisposePositionSubscription(oldInstrument.Symbol);

        row.Instrument = new(normalizedSymbol);
        // Clears the Level 1 and position data, so the old symbol's values don't show until the
        // new feeds report.
        row.SetLevel1(null);
        row.SetPosition(null);

        // A silent replace keeps the provider in step without Add/Remove notifications, which
        // would delete and rebuild this row.
        _watchlistProvider.ReplaceSilently(oldInstrument, row.Instrument);

        SubscribeInstrument(row);
        row.NotifySymbolChanged();
        MarketWatchResults.PublishRowUpdate(row);
        PersistWatchlist();
    }

    private void SubscribeInstrument(MarketWatchDataRow row)
    {
        var instrument = row.Instrument;
        // Any existing subscription for the symbol is disposed first, so the dictionary holds one
        // subscription per symbol.
        DisposeInstrumentSubscription(instrument.Symbol);

        var subscription = _marketDataProvider
            .SubscribeToLevel1Data(instrument)
            .Subscribe(result =>
            {
                // Each update stores the data on the row and publishes a row update so the grid
                // refreshes it.
                row.SetLevel1(result.Level1Data);
                MarketWatchResults.PublishRowUpdate(row);
            });

        _instrumentSubscriptions[instrument.Symbol] = subscription;

        SubscribeToPosition(row);
    }

    private void RemoveRowForInstrument(MarketInstrument instrument)
    {
        // Unhooks the edit handler and disposes both subscriptions before the row leaves the
        // results; a missing row is a no-op.
        var row = MarketWatchResults.GetByInstrument(instrument);
        if (row == null)
        {
            return;
        }

        row.SymbolEdited -= OnRowSymbolEdited;
        DisposeInstrumentSubscription(instrument.Symbol);
        DisposePositionSubscription(instrument.Symbol);
        MarketWatchResults.Remove(row);
    }

    private void ResubscribeAllPositions()
    {
        // Runs on each account change; only instrument rows are resubscribed.
        DisposeAllPositionSubscriptions();

        foreach (var row in MarketWatchResults.Where(r => r is not GroupingRowViewModel))
        {
            SubscribeToPosition(row);
        }
    }

    private void SubscribeToPosition(MarketWatchDataRow row)
    {
        if (row == null || row is GroupingRowViewModel)
        {
            return;
        }

        // Falls back to the row's Symbol when the instrument has none.
        var symbol = row.Instrument.Symbol ?? row.Symbol;
        DisposePositionSubscription(symbol);
        // Clears the old position at once; with no current account or a blank symbol, the row is
        // left with no position.
        row.SetPosition(null);

        var account = _portfolioAccountProvider.CurrentAccount;
        if (account == null || string.IsNullOrWhiteSpace(symbol))
        {
            return;
        }

        var subscription = account.OpenFlatAggregatedPositionsFor(symbol)
            .Subscribe(position => position.IfHasValue(row.SetPosition).Else(() => row.SetPosition(null)));

        _positionSubscriptions[symbol] = subscription;
    }

    private void DisposeInstrumentSubscription(string symbol)
    {
        // Blank symbols are ignored, and a symbol with no entry is a no-op.
        if (string.IsNullOrWhiteSpace(symbol))
        {
            return;
        }

        if (_instrumentSubscriptions.Remove(symbol, out var subscription))
        {
            subscription.Dispose();
        }
    }

    private void DisposePositionSubscription(string symbol)
    {
        if (string.IsNullOrWhiteSpace(symbol))
        {
            return;
        }

        if (_positionSubscriptions.Remove(symbol, out var subscription))
        {
            subscription.Dispose();
        }
    }

    private void DisposeAllInstrumentSubscriptions()
    {
        // Disposes every subscription, then clears the dictionary so it can be refilled.
        foreach (var subscription in _instrumentSubscriptions.Values)
        {
            subscription.Dispose();
        }
        _instrumentSubscriptions.Clear();
    }

    private void DisposeAllPositionSubscriptions()
    {
        foreach (var subscription in _positionSubscriptions.Values)
        {
            subscription.Dispose();
        }
        _positionSubscriptions.Clear();
    }
}
