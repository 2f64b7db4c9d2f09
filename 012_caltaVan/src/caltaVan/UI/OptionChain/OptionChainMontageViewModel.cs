/*
 * Drives an option chain montage. It turns options metadata into expiration nodes sorted by date,
 * loads a strike window around the at-the-money strike for the expiration being shown, and starts
 * or stops live quotes for those strikes in small batches on the UI dispatcher. Rows is rebuilt
 * from the expirations, either as a tree with strikes under their expiration or as one page of
 * strikes for the selected expiration in the Classic and Compact modes. Quote work runs through
 * one cancellable slot, and a version counter lets the deferred first expansion give up once newer
 * metadata or a Clear arrives. Built-in presets, a saved Custom set, the column toggles and saved
 * settings all feed one working set of metrics, from which the order and visibility of the band
 * columns are recomputed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.FixAPI.Extensions;
using BaseUtils.Markets;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using caltaVan.Core.Columns;
using caltaVan.Entities;
using caltaVan.Extensions;
using caltaVan.UI.Enums;
using caltaVan.UI.OptionsMontage;

using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Options;

using caltaVan.Core.Settings;

using caltaVan.Core.Utils;

using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Messages.Quotes;


namespace caltaVan.UI.OptionChain;

/// <summary>
/// Parent view model for the Option Chain montage.
/// </summary>
public sealed class OptionChainMontageViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Strike window size used until settings or the user choose another; it is also one of the
    /// StrikeCountOptions values.
    /// </summary>
    private const int DefaultStrikeCount = 12;
    private const int DefaultMontageColumnTemplate = (int)MontageColumns.BidAskLastChange;
    private const int CustomColumnsTemplate = -1;

    /// <summary>
    /// Choices offered for StrikeCount. The "ALL" entry carries 0, which WindowAroundAtm treats as
    /// no limit, so every contract of the expiry is returned.
    /// </summary>
    private static readonly IReadOnlyList<ComboBoxItem<int>> StrikeCountOptions = new[]
    {
        new ComboBoxItem<int>(2.ToString(), 2),
        new ComboBoxItem<int>(4.ToString(), 4),
        new ComboBoxItem<int>(6.ToString(), 6),
        new ComboBoxItem<int>(8.ToString(), 8),
        new ComboBoxItem<int>(10.ToString(), 10),
        new ComboBoxItem<int>(DefaultStrikeCount.ToString(), DefaultStrikeCount),
        new ComboBoxItem<int>(14.ToString(), 14),
        new ComboBoxItem<int>("ALL", 0)
    };

    /// <summary>
    /// Only these values count as valid templates. The MontageColumnsSelection setter,
    /// saved-settings loading and RestoreCustomVisibleMetrics all check a value against this list
    /// before using it as the base template.
    /// </summary>
    private static readonly IReadOnlyList<ComboBoxItem<int>> BuiltInColumnPresetOptions = new[]
    {
        new ComboBoxItem<int>("Full View (All-in-One)", (int)MontageColumns.FullViewAIO),
        new ComboBoxItem<int>("Full View (All-in-One) Mirrored", (int)MontageColumns.FullViewAIOMirrored),
        new ComboBoxItem<int>("Bid, Ask, Last, Change, Volume", (int)MontageColumns.BidAskLastChange),
        new ComboBoxItem<int>("Bid, Ask, Greeks, IV", (int)MontageColumns.DeltaGammaThetaVega),
        new ComboBoxItem<int>("Bid, Ask, Greeks, IV Mirrored", (int)MontageColumns.DeltaGammaThetaVegaMirrored),
    };

    /// <summary>
    /// Added to and removed from ColumnPresets at run time by EnsureCustomPresetVisible and
    /// RemoveCustomPresetIfPresent, so the combo offers Custom only while there is a custom set to
    /// show or return to.
    /// </summary>
    private static readonly ComboBoxItem<int> CustomColumnPresetOption = new("Custom", CustomColumnsTemplate);

    /// <summary>
    /// Field names handed to the column definition provider as the default displayed columns; Label
    /// and Strike are later looked up by name for ExpirationColumn and StrikeLayoutColumn.
    /// </summary>
    private static readonly string[] DefaultDisplayedColumns =
    [
        "Label",
        "CBid", "CAsk", "CLast", "CHigh", "CLow", "CChange", "CVolume",
        "Strike",
        "PBid", "PAsk", "PLast", "PHigh", "PLow", "PChange", "PVolume"
    ];

    private static readonly IReadOnlyList<ComboBoxItem<OptionChainDisplayMode>> DisplayModeOptionsList =
    [
        new("Tree", OptionChainDisplayMode.Tree),
        new("Classic", OptionChainDisplayMode.Classic),
        new("Compact", OptionChainDisplayMode.Compact),
    ];

    /// <summary>
    /// Number of strikes whose quotes are started or stopped before yielding to the dispatcher at
    /// Background priority. With 20 strikes the work runs in batches of 8, 8 and 4, with a yield
    /// after each.
    /// </summary>
    private const int QuoteBatchSize = 8;
    private readonly IMarketDataProvider _marketDataProvider;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly System.Windows.Threading.Dispatcher _dispatcher;
    private readonly ViewDispatcherRxScheduler _scheduler;
    private readonly CompositeDisposable _disposables = [];
    /// <summary>
    /// Holds the current underlying Level-1 subscription. Assigning a new disposable to a
    /// SerialDisposable disposes the previous one, so resubscribing replaces the old feed instead
    /// of adding a second.
    /// </summary>
    private readonly SerialDisposable _underlyingSubscription = new();

    /// <summary>
    /// Metadata of the loaded chain. It is null before the first ApplyMetaDataAsync and after
    /// Clear, and several public entry points return early in that state.
    /// </summary>
    private IOptionsMetaData? _metaData;
    /// <summary>
    /// Last legs passed to SyncTicketLegHighlights, kept so ApplyLegHighlights can mark them again
    /// after strikes are rebuilt.
    /// </summary>
    private OptionOrderLeg[] _highlightLegs = [];
    /// <summary>
    /// Token source of the single running quote job; RunQuoteWorkAsync replaces it, and
    /// CancelQuoteWork cancels, disposes and clears it.
    /// </summary>
    private CancellationTokenSource? _quoteWorkCts;
    /// <summary>
    /// Incremented by ApplyMetaDataAsync and Clear. ExpandNearestExpirationDeferredAsync compares
    /// its captured value after each await and stops when the value no longer matches.
    /// </summary>
    private long _applyVersion;
    private bool _isLoading;
    private string _statusText = string.Empty;
    /// <summary>
    /// Latest positive underlying last price. It is the window reference when the metadata has no
    /// ATM strike for an expiry; 0 means unknown.
    /// </summary>
    private decimal _underlyingLast;
    /// <summary>
    /// ATM strike last used to style each loaded expiry, so UpdateAtmMarkers restyles only expiries
    /// whose ATM changed. An entry is removed whenever that expiry's strikes are cleared for
    /// reload.
    /// </summary>
    private readonly Dictionary<DateTime, decimal?> _appliedAtmByExpiry = [];
    private bool _isScrolling;
    /// <summary>
    /// Set while this code changes expansion or selection itself, so OnExpirationExpanded and
    /// OnExpirationCollapsed ignore any call made during that time.
    /// </summary>
    private bool _suppressExpandCollapseHandler;
    private int _strikeCount = DefaultStrikeCount;
    /// <summary>
    /// Built-in template the columns are based on. It always holds a value from
    /// BuiltInColumnPresetOptions, whereas _montageColumnsSelection can also hold
    /// CustomColumnsTemplate.
    /// </summary>
    private int _baseMontageColumnsSelection = DefaultMontageColumnTemplate;
    private int _montageColumnsSelection = DefaultMontageColumnTemplate;
    private OptionChainDisplayMode _displayMode = OptionChainDisplayMode.Tree;
    /// <summary>
    /// True while SyncColumnTogglesToVisibleMetrics writes IsVisible on the toggle items, so
    /// OnColumnTogglePropertyChanged does not treat those writes as user edits.
    /// </summary>
    private bool _suppressColumnToggleRebuild;
    /// <summary>
    /// While true, the MontageColumnsSelection setter ignores every value. ApplySettings sets it,
    /// and it is cleared later through the dispatcher.
    /// </summary>
    private bool _suppressColumnPresetApply;
    private bool _isColumnChooserOpen;
    private FlashUpdateMode _flashUpdateMode = FlashUpdateMode.Background;
    private OptionChainExpirationNode? _selectedExpiration;

    private readonly List<OptionChainColumnToggleItem> _columnToggleItems = [];
    /// <summary>
    /// Working set of metrics shown in both bands. The code paths that recompute columns add Bid
    /// when the set is empty, so at least one metric column stays visible.
    /// </summary>
    private readonly HashSet<OptionChainColumnMetric> _visibleMetrics = [];
    private readonly HashSet<OptionChainColumnMetric> _customVisibleMetrics = []; // user's saved custom selection
    /// <summary>
    /// Template that was the base when the custom set was last snapshotted; it becomes the base
    /// template again when the custom set is restored.
    /// </summary>
    private int _customBaseMontageColumnsSelection = DefaultMontageColumnTemplate;
    private readonly ColumnDefinitionProvider<OptionChainNode> _columnDefinitionProvider;

    /// <summary>
    /// The columns come from the node's column definitions (the default displayed ones shown),
    /// each band holding its side's metric columns; the preset list starts with the built-in
    /// presets and the default template's columns are visible.
    /// </summary>
    public OptionChainMontageViewModel(
        IMarketDataProvider marketDataProvider,
        IPortfolioAccountProvider portfolioAccountProvider,
        System.Windows.Threading.Dispatcher dispatcher)
    {
        _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
        _portfolioAccountProvider = portfolioAccountProvider ?? throw new ArgumentNullException(nameof(portfolioAccountProvider));
        _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        // Used with ObserveOn in SubscribeUnderlying, so underlying updates arrive on this
        // dispatcher.
        _scheduler = new ViewDispatcherRxScheduler(dispatcher);

        _columnDefinitionProvider = new ColumnDefinitionProvider<OptionChainNode>(DefaultDisplayedColumns);
        ColumnDefinition = _columnDefinitionProvider.ColumnDefinition;
        // Both columns are looked up by field name among the default displayed columns and are
        // expected to exist.
        ExpirationColumn = ColumnDefinition.ColumnByField(nameof(OptionChainNode.Label))!;
        StrikeLayoutColumn = ColumnDefinition.ColumnByField(nameof(OptionChainNode.Strike))!;
        CallColumns = [];
        PutColumns = [];
        // ColumnPresets starts as a copy of the built-in list; the Custom entry is added or
        // removed later.
        ColumnPresets = [.. BuiltInColumnPresetOptions];
        Rows = new OptionChainRows();
        // Rows and the underlying subscription holder are disposed with the view model through
        // _disposables.
        _disposables.Add(Rows);
        _disposables.Add(_underlyingSubscription);

        // Toggles must exist before the bands. InitializeColumnToggles fills _visibleMetrics from
        // the default template, and InitializeColumnBands ends in ApplyColumnVisibility, which
        // reads that set and syncs the toggle items.
        InitializeColumnToggles();
        InitializeColumnBands();
    }

    public ObservableCollection<OptionChainExpirationNode> Expirations { get; } = [];

    public OptionChainRows Rows { get; }

    public ColumnDefinitionViewModel ColumnDefinition { get; }
    public Column ExpirationColumn { get; }
    public Column StrikeLayoutColumn { get; }

    /// <summary>
    /// Captures the current column settings.
    /// </summary>
    public IReadOnlyList<ColumnSettings> SaveColumnSettings() => _columnDefinitionProvider.SaveColumnSettings();

    /// <summary>
    /// Restores column settings from the saved persistence model.
    /// </summary>
    public void LoadColumnSettings(IReadOnlyList<ColumnSettings> columns) => _columnDefinitionProvider.LoadColumnSettings(columns ?? Array.Empty<ColumnSettings>());

    /// <summary>
    /// Applies saved column settings from the given settings node.
    /// </summary>
    public System.IDisposable ApplyColumnSettings(IComponentSettings columnsNode) => _columnDefinitionProvider.ApplyColumnSettings(columnsNode);

    public BindingList<Column> CallColumns { get; }

    public BindingList<Column> PutColumns { get; }

    public IReadOnlyList<OptionChainColumnToggleGroup> ColumnToggleGroups { get; private set; } = [];

    public IReadOnlyList<ComboBoxItem<int>> AllowableStrikeCounts => StrikeCountOptions;

    public ObservableCollection<ComboBoxItem<int>> ColumnPresets { get; }

    public bool IsColumnChooserOpen
    {
        get => _isColumnChooserOpen;
        set => SetProperty(ref _isColumnChooserOpen, value);
    }

    public FlashUpdateMode FlashUpdateMode
    {
        get => _flashUpdateMode;
        set
        {
            // The derived flash properties are announced again only when the mode actually
            // changes, since all three depend on FlashUpdateMode.
            if (!SetProperty(ref _flashUpdateMode, value))
            {
                return;
            }

            OnPropertyChanged(nameof(IncreaseFlashFormatName));
            OnPropertyChanged(nameof(DecreaseFlashFormatName));
            OnPropertyChanged(nameof(IsFlashingEnabled));
        }
    }

    public bool IsFlashingEnabled => FlashUpdateMode != FlashUpdateMode.Off;

    /// <summary>
    /// Foreground mode selects the "-FG" format names; Background and Off use the plain names.
    /// </summary>
    public string IncreaseFlashFormatName =>
        FlashUpdateMode == FlashUpdateMode.Foreground ? "Increased-FG" : "Increased";

    public string DecreaseFlashFormatName =>
        FlashUpdateMode == FlashUpdateMode.Foreground ? "Decreased-FG" : "Decreased";

    public int StrikeCount
    {
        get => _strikeCount;
        set
        {
            // A changed count reloads the strikes of loaded expirations; setting the same value
            // does nothing. ApplySettingsData assigns through this setter too, so loading settings
            // with a new count also triggers a reload.
            if (SetProperty(ref _strikeCount, value))
            {
                ReloadStrikesForStrikeCountChange();
            }
        }
    }

    public int MontageColumnsSelection
    {
        get => _montageColumnsSelection;
        set
        {
            // Values pushed during a settings load, for example by bindings flushing, are dropped
            // so they cannot overwrite the restored selection.
            if (_suppressColumnPresetApply)
            {
                return;
            }

            // Choosing Custom brings back the saved custom set, and with none saved the current
            // working set becomes the custom set. The base template changes only if the restore
            // takes it from the custom set's base.
            if (value == CustomColumnsTemplate)
            {
                EnsureCustomPresetVisible();
                if (!RestoreCustomVisibleMetrics())
                {
                    SnapshotCustomVisibleMetrics();
                }

                SetProperty(ref _montageColumnsSelection, CustomColumnsTemplate);
                ApplyColumnVisibility();
                return;
            }

            // Any value that is not a built-in template, such as a stale saved number, falls back
            // to the default template.
            if (BuiltInColumnPresetOptions.All(c => c.Value != value))
            {
                value = DefaultMontageColumnTemplate;
            }

            // Before switching to a template from an edited view, the edits are saved as the
            // custom set so Custom can return to them later.
            if (IsCurrentViewCustom())
            {
                SnapshotCustomVisibleMetrics();
            }

            SetProperty(ref _montageColumnsSelection, value);
            _baseMontageColumnsSelection = value;
            // The template's metrics replace the working set before visibility is recomputed, so
            // picking a preset discards toggle changes apart from the snapshot just taken.
            ApplyTemplateVisibleMetrics();
            ApplyColumnVisibility();
        }
    }

    /// <summary>
    /// Layout used for band order and for template comparison. It follows the base template even
    /// while Custom is selected.
    /// </summary>
    public MontageColumns SelectedColumnLayout => (MontageColumns)_baseMontageColumnsSelection;

    public IReadOnlyList<ComboBoxItem<OptionChainDisplayMode>> DisplayModeOptions => DisplayModeOptionsList;

    public OptionChainDisplayMode DisplayMode
    {
        get => _displayMode;
        set
        {
            // On a real change the four view flags are announced again, and rows, expansion and
            // quotes are rearranged for the new mode.
            if (!SetProperty(ref _displayMode, value))
            {
                return;
            }

            OnPropertyChanged(nameof(IsTreeView));
            OnPropertyChanged(nameof(IsClassicView));
            OnPropertyChanged(nameof(IsCompactView));
            OnPropertyChanged(nameof(IsFlatStrikeView));
            ApplyDisplayMode();
        }
    }

    public bool IsTreeView => DisplayMode == OptionChainDisplayMode.Tree;
    public bool IsClassicView => DisplayMode == OptionChainDisplayMode.Classic;
    public bool IsCompactView => DisplayMode == OptionChainDisplayMode.Compact;
    public bool IsFlatStrikeView => DisplayMode is OptionChainDisplayMode.Classic or OptionChainDisplayMode.Compact;

    /// <summary>
    /// Currently active expiration page (only relevant when <see cref="IsFlatStrikeView"/> is true).
    /// </summary>
    public OptionChainExpirationNode? SelectedExpiration
    {
        get => _selectedExpiration;
        set
        {
            // Null is ignored, so clearing the selection from the view never removes the active
            // page; only ClearExpirations sets the field to null.
            if (value is null)
            {
                return;
            }

            // The same instance returns without notifying or reactivating anything.
            if (ReferenceEquals(_selectedExpiration, value))
            {
                return;
            }

            if (!SetProperty(ref _selectedExpiration, value))
            {
                return;
            }

            // In Tree mode the selection only changes the property. In the flat modes the new page
            // gets its strikes loaded, its quotes started and its rows shown.
            if (IsFlatStrikeView)
            {
                ActivateExpiration(value);
                RebuildVisibleRows();
            }
        }
    }

    public bool IsLoading
    {
        get => _isLoading;
        private set => SetProperty(ref _isLoading, value);
    }

    public string StatusText
    {
        get => _statusText;
        private set
        {
            // HasStatusText depends on StatusText, so it is raised only when the text changes.
            if (SetProperty(ref _statusText, value))
            {
                OnPropertyChanged(nameof(HasStatusText));
            }
        }
    }

    public bool HasStatusText => !string.IsNullOrEmpty(StatusText);

    /// <summary>
    /// Raised when a specific expiration should be expanded in the tree.
    /// </summary>
    public event EventHandler<OptionChainExpirationNode>? RequestExpandExpiration;

    /// <summary>
    /// Raised when all expirations should be collapsed in the tree.
    /// </summary>
    public event EventHandler? RequestCollapseAllExpirations;

    /// <summary>
    /// Raised when the selected expiration should scroll its ATM strike into view.
    /// </summary>
    public event EventHandler<OptionChainExpirationNode>? RequestScrollToAtm;

    /// <summary>
    /// Raised before settings are captured so column widths can be synchronized.
    /// </summary>
    public event EventHandler? RequestSyncColumnWidths;

    /// <summary>
    /// Raised by NotifyQuoteActivated with the strike, side and field that were activated.
    /// </summary>
    public event EventHandler<OptionChainQuoteActivatedEventArgs>? QuoteActivated;

    public void ShowLoading(string message)
    {
        IsLoading = true;
        StatusText = message;
    }

    public void ShowReady(string statusText)
    {
        IsLoading = false;
        StatusText = statusText;
    }

    /// <summary>
    /// Restores saved options. The StrikeCount and FlashUpdateMode setters still run with their
    /// side effects, but display mode and column selection are written to fields and announced
    /// afterwards, so ApplyDisplayMode and the MontageColumnsSelection setter logic do not run
    /// here.
    /// </summary>
    public void ApplySettings(OptionChainSettingsData data)
    {
        ArgumentNullException.ThrowIfNull(data);

        // The flag is raised before the data is applied, so selection values pushed back by
        // bindings during the load and shortly after it are ignored.
        _suppressColumnPresetApply = true;
        try
        {
            ApplySettingsData(data);
            ApplyColumnVisibility();

            OnPropertyChanged(nameof(MontageColumnsSelection));
            OnPropertyChanged(nameof(DisplayMode));
            OnPropertyChanged(nameof(IsTreeView));
            OnPropertyChanged(nameof(IsClassicView));
            OnPropertyChanged(nameof(IsCompactView));
            OnPropertyChanged(nameof(IsFlatStrikeView));
        }
        finally
        {
            // Keep suppression through the binding flush triggered when settings data is applied.
            _dispatcher.BeginInvoke(() =>
            {
                // Runs at ApplicationIdle priority, after pending binding and layout work on the
                // dispatcher. CompleteColumnPresetLoad may have cleared the flag sooner.
                if (_suppressColumnPresetApply)
                {
                    _suppressColumnPresetApply = false;
                }
            }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }
    }

    /// <summary>
    /// Marks the end of a saved-settings preset load after setter and binding callbacks have flushed.
    /// </summary>
    public void CompleteColumnPresetLoad()
    {
        // When the loaded selection is Custom, the custom set is put back into the working set and
        // the combo entry ensured before the selection is announced again. The flag is then
        // cleared at Input priority, which the dispatcher runs ahead of ApplicationIdle, so the
        // selection setter works again earlier than the ApplySettings callback would allow.
        if (_montageColumnsSelection == CustomColumnsTemplate)
        {
            EnsureCustomPresetVisible();
            RestoreCustomVisibleMetrics();
            ApplyColumnVisibility();
            OnPropertyChanged(nameof(MontageColumnsSelection));
        }

        _dispatcher.BeginInvoke(
            () => _suppressColumnPresetApply = false,
            System.Windows.Threading.DispatcherPriority.Input);
    }

    public OptionChainSettingsData CaptureSettings()
    {
        // Raised first so handlers can push the current column widths into the column definitions
        // before SaveColumnSettings reads them.
        RequestSyncColumnWidths?.Invoke(this, EventArgs.Empty);
        // A Custom or edited view is snapshotted so the saved custom set matches what is on
        // screen.
        if (_montageColumnsSelection == CustomColumnsTemplate || IsCurrentViewCustom())
        {
            SnapshotCustomVisibleMetrics();
        }

        return CreateSettingsData();
    }

    private OptionChainSettingsData CreateSettingsData()
    {
        // MontageColumnsSelection stores the base template and never the Custom value; whether
        // Custom was selected is saved separately in UseCustomColumnTemplate. The metric sets are
        // copied into new collections.
        var data = new OptionChainSettingsData
        {
            Version = 1,
            StrikeCount = StrikeCount,
            DisplayMode = DisplayMode,
            MontageColumnsSelection = _baseMontageColumnsSelection,
            UseCustomColumnTemplate = _montageColumnsSelection == CustomColumnsTemplate,
            VisibleColumnMetrics = [.. _visibleMetrics],
            CustomVisibleColumnMetrics = [.. _customVisibleMetrics],
            CustomBaseMontageColumns = _customBaseMontageColumnsSelection,
            FlashUpdateMode = FlashUpdateMode,
            Columns = [.. SaveColumnSettings()],
        };

        return data;
    }

    private void ApplySettingsData(OptionChainSettingsData data)
    {
        // Assigned through the setter, so a changed count reloads loaded strikes when metadata is
        // present.
        StrikeCount = data.StrikeCount;
        // Undefined enum values from saved data are skipped, and the current values are kept.
        if (Enum.IsDefined(typeof(FlashUpdateMode), data.FlashUpdateMode))
        {
            FlashUpdateMode = data.FlashUpdateMode;
        }

        if (Enum.IsDefined(typeof(OptionChainDisplayMode), data.DisplayMode))
        {
            // Written to the field rather than the property, so ApplyDisplayMode does not run;
            // ApplySettings raises the view flags afterwards.
            _displayMode = data.DisplayMode;
        }

        // A saved template that is not built-in falls back to the default, and both the base and
        // the current selection start from it.
        var baseSelection = BuiltInColumnPresetOptions.Any(c => c.Value == data.MontageColumnsSelection)
            ? data.MontageColumnsSelection
            : DefaultMontageColumnTemplate;
        _baseMontageColumnsSelection = baseSelection;
        _montageColumnsSelection = baseSelection;

        // Restore the saved custom preset before applying visibility, so a "Custom" selection
        // shows the user's actual selected columns instead of the default template.
        if (BuiltInColumnPresetOptions.Any(c => c.Value == data.CustomBaseMontageColumns))
        {
            _customBaseMontageColumnsSelection = data.CustomBaseMontageColumns;
        }

        ApplyCustomVisibleColumnMetrics(data.CustomVisibleColumnMetrics);
        ApplyVisibleColumnMetrics(data.VisibleColumnMetrics);

        // Custom is restored only when it was selected and a non-empty custom set was saved.
        // Otherwise the base template's metrics become the working set, replacing the visible
        // metrics loaded just above.
        if (data.UseCustomColumnTemplate && RestoreCustomVisibleMetrics())
        {
            EnsureCustomPresetVisible();
            _montageColumnsSelection = CustomColumnsTemplate;
        }
        else
        {
            ApplyTemplateVisibleMetrics();
            _montageColumnsSelection = _baseMontageColumnsSelection;
        }

        // If user had a custom state saved but the current view is at a template, the combo still shows Custom.
        if (_customVisibleMetrics.Count > 0)
        {
            EnsureCustomPresetVisible();
        }

        // Column settings are applied last; a null list leaves the current column settings as they
        // are.
        if (data.Columns is not null)
        {
            LoadColumnSettings(data.Columns);
        }
    }

    /// <summary>
    /// Creates one toggle per metric in AllMetrics, each watched for IsVisible changes. Toggles are
    /// grouped into Quotes and Greeks by membership in the quote and greek metric lists, so a
    /// metric in neither list appears in no group.
    /// </summary>
    private void InitializeColumnToggles()
    {
        _columnToggleItems.Clear();
        foreach (var metric in OptionChainColumnLayouts.AllMetrics)
        {
            var item = new OptionChainColumnToggleItem(metric, OptionChainColumnLayouts.GetHeader(metric));
            item.PropertyChanged += OnColumnTogglePropertyChanged;
            _columnToggleItems.Add(item);
        }

        ColumnToggleGroups =
        [
            new OptionChainColumnToggleGroup("Quotes",
                [.. _columnToggleItems.Where(i => OptionChainColumnLayouts.QuoteMetrics.Contains(i.Metric))]),
            new OptionChainColumnToggleGroup("Greeks",
                [.. _columnToggleItems.Where(i => OptionChainColumnLayouts.GreekMetrics.Contains(i.Metric))]),
        ];

        // Starts the working set from the current base template.
        ApplyTemplateVisibleMetrics();
    }

    private void OnColumnTogglePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only IsVisible changes made outside SyncColumnTogglesToVisibleMetrics count as user
        // edits.
        if (_suppressColumnToggleRebuild || sender is not OptionChainColumnToggleItem item ||
            e.PropertyName != nameof(OptionChainColumnToggleItem.IsVisible))
        {
            return;
        }

        if (item.IsVisible)
        {
            _visibleMetrics.Add(item.Metric);
        }
        else
        {
            _visibleMetrics.Remove(item.Metric);
        }

        // Unticking the last visible metric puts Bid back and ticks its toggle again, so the bands
        // never become empty. The resync runs with the rebuild flag set, so it does not re-enter
        // this handler.
        if (_visibleMetrics.Count == 0)
        {
            _visibleMetrics.Add(OptionChainColumnMetric.Bid);
            SyncColumnTogglesToVisibleMetrics();
        }

        // The combo then switches to Custom or back to the base template, depending on whether the
        // set still equals that template, and the columns are recomputed.
        UpdateColumnPresetComboSelection(GetTemplateMetrics(SelectedColumnLayout));
        ApplyColumnVisibility();
    }

    /// <summary>
    /// Fills the call and put band lists with every metric column that exists for each side, in
    /// AllMetrics order; a metric without a column on a side is skipped for that side.
    /// </summary>
    private void InitializeColumnBands()
    {
        foreach (var metric in OptionChainColumnLayouts.AllMetrics)
        {
            var call = FindBandColumn(metric, isCall: true);
            if (call is not null)
            {
                CallColumns.Add(call);
            }

            var put = FindBandColumn(metric, isCall: false);
            if (put is not null)
            {
                PutColumns.Add(put);
            }
        }

        ApplyColumnVisibility();
    }

    /// <summary>
    /// Assigns column indexes in one pass: the call band first, then Strike, then the put band,
    /// then every hidden column. For example, with Bid and Ask visible and four metric columns per
    /// side, the two call columns get 0 and 1, Strike gets 2, the two put columns get 3 and 4, and
    /// the four hidden columns get 5 to 8.
    /// </summary>
    private void ApplyColumnVisibility()
    {
        if (_visibleMetrics.Count == 0)
        {
            _visibleMetrics.Add(OptionChainColumnMetric.Bid);
        }

        // The toggle checkboxes are aligned with the working set first, so the chooser shows the
        // same set the bands use.
        SyncColumnTogglesToVisibleMetrics();

        var layout = OptionChainColumnLayouts.LayoutFor(SelectedColumnLayout);
        var index = 0;

        ApplyBandVisibility(layout.CallColumns, isCall: true, reverseExtras: false, ref index);

        StrikeLayoutColumn.Visible = true;
        // Strike is always visible and sits between the two bands.
        StrikeLayoutColumn.Index = index++;

        // Only the put band passes the layout's Mirrored flag to OrderMetrics, so mirroring
        // affects the order of that side only.
        ApplyBandVisibility(layout.PutColumns, isCall: false, reverseExtras: layout.Mirrored, ref index);

        // Hidden columns are moved to the end so visible quotes/greeks stay in template order.
        foreach (var column in CallColumns.Concat(PutColumns))
        {
            if (!column.Visible)
            {
                column.Index = index++;
            }
        }

        // Finally the combo follows the result and shows Custom whenever the working set differs
        // from the base template.
        UpdateColumnPresetComboSelection(GetTemplateMetrics(SelectedColumnLayout));
    }

    /// <summary>
    /// Shows and numbers each column of this side, in the order OrderMetrics returns for the
    /// preferred order and the working set, advancing the shared index. Every other column of the
    /// side is hidden, and the assigned set keeps a column shown in the first loop from being
    /// hidden in the second.
    /// </summary>
    private void ApplyBandVisibility(
        IReadOnlyList<OptionChainColumnMetric> preferredOrder,
        bool isCall,
        bool reverseExtras,
        ref int index)
    {
        var order = OptionChainColumnLayouts.OrderMetrics(preferredOrder, _visibleMetrics, reverseExtras);
        var assigned = new HashSet<Column>();

        foreach (var metric in order)
        {
            var column = FindBandColumn(metric, isCall);
            if (column is null)
            {
                continue;
            }

            column.Visible = true;
            column.Index = index++;
            assigned.Add(column);
        }

        foreach (var metric in OptionChainColumnLayouts.AllMetrics)
        {
            var column = FindBandColumn(metric, isCall);
            if (column is not null && !assigned.Contains(column))
            {
                column.Visible = false;
            }
        }
    }

    /// <summary>
    /// Maps a metric to its call or put field name and returns that column, or null when the
    /// definition has no such field.
    /// </summary>
    private Column? FindBandColumn(OptionChainColumnMetric metric, bool isCall)
    {
        var field = isCall
            ? OptionChainColumnLayouts.ToCallField(metric)
            : OptionChainColumnLayouts.ToPutField(metric);
        return ColumnDefinition.ColumnByField(field);
    }

    // Set _visibleMetrics to the per-view template (used only when the user picks a built-in preset).
    private void ApplyTemplateVisibleMetrics()
    {
        var layout = OptionChainColumnLayouts.LayoutFor(SelectedColumnLayout);
        // The working set becomes the union of the template's call and put metrics.
        _visibleMetrics.Clear();
        foreach (var metric in layout.CallColumns.Concat(layout.PutColumns))
        {
            _visibleMetrics.Add(metric);
        }
    }

    // Replace the working visible set with the supplied metrics (used to restore saved custom/preset state).
    private void ApplyVisibleColumnMetrics(IEnumerable<OptionChainColumnMetric>? metrics)
    {
        _visibleMetrics.Clear();
        if (metrics is null)
        {
            return;
        }

        foreach (var metric in metrics)
        {
            _visibleMetrics.Add(metric);
        }
    }

    // Store the user's custom column selection (independent of the working visible set).
    private void ApplyCustomVisibleColumnMetrics(IEnumerable<OptionChainColumnMetric>? metrics)
    {
        _customVisibleMetrics.Clear();
        if (metrics is null)
        {
            return;
        }

        foreach (var metric in metrics)
        {
            _customVisibleMetrics.Add(metric);
        }
    }

    // Restore the working visible set from the saved custom selection (used when the user picks "Custom"
    // or loads a saved custom state). Returns true if a saved custom selection was applied.
    private bool RestoreCustomVisibleMetrics()
    {
        if (_customVisibleMetrics.Count == 0)
        {
            return false;
        }

        _visibleMetrics.Clear();
        foreach (var metric in _customVisibleMetrics)
        {
            _visibleMetrics.Add(metric);
        }

        // The base template is taken from the custom set only if it is still a built-in value;
        // otherwise the current base stays.
        if (BuiltInColumnPresetOptions.Any(c => c.Value == _customBaseMontageColumnsSelection))
        {
            _baseMontageColumnsSelection = _customBaseMontageColumnsSelection;
        }

        return true;
    }

    // Save the current working visible set as the user's custom selection (and remember which template they were built on).
    private void SnapshotCustomVisibleMetrics()
    {
        _customVisibleMetrics.Clear();
        foreach (var metric in _visibleMetrics)
        {
            _customVisibleMetrics.Add(metric);
        }

        _customBaseMontageColumnsSelection = _baseMontageColumnsSelection;
    }

    // True when the current column selection no longer matches any template (i.e. it's a custom view).
    private bool IsCurrentViewCustom()
    {
        var templateMetrics = GetTemplateMetrics(SelectedColumnLayout);
        return !_visibleMetrics.SetEquals(templateMetrics);
    }

    /// <summary>
    /// Returns the union of a layout's call and put metrics as a new set for comparison with the
    /// working set; a metric in both bands counts once.
    /// </summary>
    private static HashSet<OptionChainColumnMetric> GetTemplateMetrics(MontageColumns layout)
    {
        var layouts = OptionChainColumnLayouts.LayoutFor(layout);
        return [.. layouts.CallColumns.Concat(layouts.PutColumns)];
    }

    private void SyncColumnTogglesToVisibleMetrics()
    {
        // The flag is reset in finally, so an exception from a toggle setter cannot leave later
        // user edits ignored.
        _suppressColumnToggleRebuild = true;
        try
        {
            foreach (var item in _columnToggleItems)
            {
                item.IsVisible = _visibleMetrics.Contains(item.Metric);
            }
        }
        finally
        {
            _suppressColumnToggleRebuild = false;
        }
    }

    private void UpdateColumnPresetComboSelection(IReadOnlySet<OptionChainColumnMetric> templateMetrics)
    {
        if (!_visibleMetrics.SetEquals(templateMetrics))
        {
            // Working set changed but doesn't match any template → it's a custom view.
            // Always snapshot so the saved custom selection tracks the latest edit.
            SnapshotCustomVisibleMetrics();
            EnsureCustomPresetVisible();
            if (_montageColumnsSelection != CustomColumnsTemplate)
            {
                _montageColumnsSelection = CustomColumnsTemplate;
                OnPropertyChanged(nameof(MontageColumnsSelection));
            }

            return;
        }

        // Back to a template-equal state.
        // If we have a saved custom selection that differs from this template, keep the
        // "Custom" entry in the combo so the view can return to the user's saved custom view.
        if (_customVisibleMetrics.Count > 0 && !_customVisibleMetrics.SetEquals(templateMetrics))
        {
            EnsureCustomPresetVisible();
        }
        else
        {
            RemoveCustomPresetIfPresent();
        }

        // In the template-equal case the combo goes back to the base template if it was showing
        // Custom.
        if (_montageColumnsSelection != _baseMontageColumnsSelection)
        {
            _montageColumnsSelection = _baseMontageColumnsSelection;
            OnPropertyChanged(nameof(MontageColumnsSelection));
        }
    }

    private void EnsureCustomPresetVisible()
    {
        // Adds the Custom entry at most once; a repeated call finds it and returns.
        if (ColumnPresets.Any(c => c.Value == CustomColumnsTemplate))
        {
            return;
        }

        ColumnPresets.Add(CustomColumnPresetOption);
    }

    private void RemoveCustomPresetIfPresent()
    {
        // Walks backwards so removing by index does not skip entries, and every Custom entry is
        // removed.
        for (var i = ColumnPresets.Count - 1; i >= 0; i--)
        {
            if (ColumnPresets[i].Value == CustomColumnsTemplate)
            {
                ColumnPresets.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Clears the call and put selection on every strike of every expiration, whether or not it is
    /// expanded.
    /// </summary>
    public void ClearStrikeSideSelection()
    {
        foreach (var expiration in Expirations)
        {
            foreach (var strike in expiration.Strikes)
            {
                strike.ClearSideSelection();
            }
        }
    }

    public void SyncTicketLegHighlights(IEnumerable<OptionOrderLeg> legs)
    {
        ArgumentNullException.ThrowIfNull(legs);

        // An array is stored as it is and any other sequence is copied, so later re-highlighting
        // uses this snapshot.
        _highlightLegs = legs as OptionOrderLeg[] ?? legs.ToArray();
        ApplyLegHighlights();
    }

    /// <summary>
    /// Clears all selections, then marks each option leg on its strike. Stock legs, and legs
    /// without a strike, expiry or put/call type, are skipped, as are legs whose expiry date or
    /// exact strike is not among the loaded nodes. A leg outside the current strike window
    /// therefore shows no highlight. Sell-side legs are marked as sells.
    /// </summary>
    private void ApplyLegHighlights()
    {
        ClearStrikeSideSelection();

        foreach (var leg in _highlightLegs)
        {
            if (leg.SecurityType.IsStock() || leg.PriceStrike is null || leg.OptionExpirationDate is null ||
                leg.PutCall is null or FixPutCall.NotApplicable)
            {
                continue;
            }

            var expiry = leg.OptionExpirationDate.Value.Date;
            var strikePrice = leg.PriceStrike.Value;
            var expiration = Expirations.FirstOrDefault(e => e.Expiry == expiry);
            if (expiration is null)
            {
                continue;
            }

            var strike = expiration.Strikes.FirstOrDefault(s => s.Strike == strikePrice);
            if (strike is null)
            {
                continue;
            }

            var isSell = leg.Side.IsSellSide();
            if (leg.PutCall.Value.IsCall())
            {
                strike.SetCallSelected(true, isSell);
            }
            else if (leg.PutCall.Value.IsPut())
            {
                strike.SetPutSelected(true, isSell);
            }
        }
    }

    /// <summary>
    /// Passes a cell activation from a strike row to QuoteActivated subscribers; the field name is
    /// forwarded without checks.
    /// </summary>
    public void NotifyQuoteActivated(OptionChainStrikeNode strike, bool isCall, string field)
    {
        ArgumentNullException.ThrowIfNull(strike);

        QuoteActivated?.Invoke(this, new OptionChainQuoteActivatedEventArgs
        {
            Strike = strike,
            IsCall = isCall,
            FieldName = field,
        });
    }

    /// <summary>
    /// Highlights the legs and brings the first option leg's expiry and strike into view. If that
    /// strike is outside the loaded window, the expiry's strikes are reloaded with the window
    /// centred on the leg's strike instead of the ATM. Flat modes switch the page to that expiry
    /// and tree mode expands it; both end by re-applying highlights and asking the view to scroll.
    /// </summary>
    public void RevealPositionLegs(IEnumerable<OptionOrderLeg> legs)
    {
        ArgumentNullException.ThrowIfNull(legs);

        // A list is reused as it is; any other sequence is copied once so it is not enumerated
        // twice.
        var legArray = legs as IReadOnlyList<OptionOrderLeg> ?? [.. legs];
        SyncTicketLegHighlights(legArray);

        if (_metaData is null)
        {
            return;
        }

        // Prefer the first option leg with both expiry and strike (skip synthetic non-option placeholders).
        OptionOrderLeg? optionLeg = null;
        foreach (var candidate in legArray)
        {
            if (candidate.SecurityType.IsOption() && candidate.OptionExpirationDate is not null &&
                candidate.PriceStrike is not null)
            {
                optionLeg = candidate;
                break;
            }
        }

        if (optionLeg?.OptionExpirationDate is not { } expiryRaw ||
            optionLeg.PriceStrike is not { } strike)
        {
            return;
        }

        var expiry = expiryRaw.Date;

        var targetExpiration = Expirations.FirstOrDefault(e => e.Expiry.Date == expiry);
        if (targetExpiration is null)
        {
            return;
        }

        var rebuiltStrikes = false;
        // A rebuild is needed when the expiry has no strikes yet or the leg's strike is missing
        // from the loaded window. For example, with strikes 90 to 110 loaded and a leg at 130, the
        // window is reloaded around 130.
        var needsStrikeRebuild = !targetExpiration.StrikesLoaded ||
                                 !targetExpiration.Strikes.Any(s => s.Strike == strike);

        if (needsStrikeRebuild)
        {
            // Loaded strikes are disposed and the loaded, quote and applied-ATM state reset, so
            // EnsureStrikesLoaded does not return early and the ATM styling is recorded again.
            if (targetExpiration.StrikesLoaded)
            {
                ClearStrikes(targetExpiration);
                targetExpiration.StrikesLoaded = false;
                targetExpiration.QuotesActive = false;
                _appliedAtmByExpiry.Remove(targetExpiration.Expiry);
            }

            EnsureStrikesLoaded(targetExpiration, _metaData, strike);
            rebuiltStrikes = true;
        }

        if (IsFlatStrikeView)
        {
            // When this page is already selected, the setter would return without doing anything,
            // so activation and the row rebuild are done here directly.
            if (ReferenceEquals(SelectedExpiration, targetExpiration))
            {
                ActivateExpiration(targetExpiration);
                RebuildVisibleRows();
            }
            else
            {
                SelectedExpiration = targetExpiration;
            }
        }
        else
        {
            // In tree mode rows are rebuilt only when strikes changed; the view is asked to expand
            // the expiry either way.
            if (rebuiltStrikes)
            {
                RebuildVisibleRows();
            }

            RequestExpandExpiration?.Invoke(this, targetExpiration);
        }

        // Highlights are applied again now that the leg's strike exists in the rebuilt window.
        ApplyLegHighlights();
        RequestScrollToAtm?.Invoke(this, targetExpiration);
    }

    /// <summary>
    /// Passed to each strike node as a delegate, so strikes can check whether the view is
    /// scrolling; only SetScrolling changes the value.
    /// </summary>
    private bool IsUiSuspended() => _isScrolling;

    public void SetScrolling(bool isScrolling)
    {
        _isScrolling = isScrolling;
    }

    /// <summary>
    /// True only when a chain with at least one expiration is loaded and the symbol matches its
    /// root, or its non-empty underlying, ignoring case.
    /// </summary>
    public bool HasLoadedChainFor(string symbol)
    {
        if (_metaData is null || Expirations.Count == 0 || string.IsNullOrEmpty(symbol))
        {
            return false;
        }

        return string.Equals(symbol, _metaData.Root, StringComparison.OrdinalIgnoreCase) ||
               !string.IsNullOrEmpty(_metaData.Underlying) &&
               string.Equals(symbol, _metaData.Underlying, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// After a reconnect, subscribes the underlying again and restarts quotes on the expiry being
    /// shown. Quotes on every loaded expiry are stopped first, and only the expanded one, or the
    /// selected page in flat modes, is started again. The work is not awaited, and any later quote
    /// job cancels it.
    /// </summary>
    public void RefreshSubscriptionsAfterReconnect()
    {
        if (_metaData is null)
        {
            return;
        }

        SubscribeUnderlying(_metaData);
        RunQuoteWorkAsync(async ct =>
        {
            foreach (var expiration in Expirations)
            {
                if (!expiration.StrikesLoaded)
                {
                    continue;
                }

                await StopQuotesBatchedAsync(expiration, ct).ConfigureAwait(true);

                if (expiration.IsExpanded || (IsFlatStrikeView && ReferenceEquals(expiration, SelectedExpiration)))
                {
                    await StartQuotesBatchedAsync(expiration, ct).ConfigureAwait(true);
                }
            }
        });
    }

    /// <summary>
    /// Replaces the whole chain. The version bump and cancellation stop earlier deferred and quote
    /// work, the old nodes are cleared, and the tree is built in date order before the underlying
    /// is subscribed. With expirations present, the status text is cleared and the nearest expiry
    /// is expanded once the dispatcher has settled; the returned task completes when that deferred
    /// step ends.
    /// </summary>
    public async Task ApplyMetaDataAsync(IOptionsMetaData metaData, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(metaData);
        var version = Interlocked.Increment(ref _applyVersion);
        CancelQuoteWork();
        ClearExpirations();

        _metaData = metaData;
        // Zero when the metadata carries no Level-1 snapshot.
        _underlyingLast = metaData.UnderlyingLevel1?.Last.ToDecimal() ?? 0m;

        BuildExpirationTree(metaData);
        SubscribeUnderlying(metaData);

        if (Expirations.Count == 0)
        {
            ShowReady("No option expirations available.");
            return;
        }

        // Null clears the status text, so HasStatusText becomes false.
        ShowReady(null!);
        await ExpandNearestExpirationDeferredAsync(metaData, version, cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Bumping the version makes a pending deferred expansion stop at its next check, and assigning
    /// Disposable.Empty disposes the underlying subscription.
    /// </summary>
    public void Clear()
    {
        Interlocked.Increment(ref _applyVersion);
        CancelQuoteWork();
        _underlyingSubscription.Disposable = Disposable.Empty;
        _metaData = null;
        ClearExpirations();
    }

    /// <summary>
    /// Handles an expansion from the view. This expiry becomes the only expanded one and the
    /// selected one, its strikes are loaded, its quotes started and other expiries' quotes stopped,
    /// and EnsureStrikesInRows inserts its strike rows if they are not already below it.
    /// </summary>
    public void OnExpirationExpanded(OptionChainExpirationNode expiration)
    {
        if (_suppressExpandCollapseHandler)
        {
            return;
        }

        _suppressExpandCollapseHandler = true;
        try
        {
            expiration.IsExpanded = true;
            if (!ReferenceEquals(_selectedExpiration, expiration))
            {
                // Set through the field so the SelectedExpiration setter's flat-mode activation
                // does not run on top of the activation below.
                SetProperty(ref _selectedExpiration, expiration, nameof(SelectedExpiration));
            }

            foreach (var other in Expirations)
            {
                if (!ReferenceEquals(other, expiration))
                {
                    other.IsExpanded = false;
                }
            }

            ActivateExpiration(expiration);
            EnsureStrikesInRows(expiration);
        }
        finally
        {
            _suppressExpandCollapseHandler = false;
        }
    }

    public void OnExpirationCollapsed(OptionChainExpirationNode expiration)
    {
        // In flat modes a collapse does not stop quotes, since the selected page stays on screen.
        if (_suppressExpandCollapseHandler || IsFlatStrikeView)
        {
            return;
        }

        _suppressExpandCollapseHandler = true;
        try
        {
            expiration.IsExpanded = false;
            // Only quotes are stopped; the strikes stay loaded and their rows stay in Rows.
            RunQuoteWorkAsync(ct => StopQuotesBatchedAsync(expiration, ct));
        }
        finally
        {
            _suppressExpandCollapseHandler = false;
        }
    }

    /// <summary>
    /// Loads strikes when metadata is present, then in one cancellable job stops quotes on every
    /// other expiry with active quotes and starts them on this one. Starting this job cancels any
    /// quote job still running.
    /// </summary>
    private void ActivateExpiration(OptionChainExpirationNode expiration)
    {
        if (_metaData is not null)
        {
            EnsureStrikesLoaded(expiration, _metaData);
        }

        RunQuoteWorkAsync(async ct =>
        {
            foreach (var other in Expirations)
            {
                if (!ReferenceEquals(other, expiration) && other.QuotesActive)
                {
                    await StopQuotesBatchedAsync(other, ct).ConfigureAwait(true);
                }
            }

            await StartQuotesBatchedAsync(expiration, ct).ConfigureAwait(true);
        });
    }

    /// <summary>
    /// Picks the expiry to keep: the first expanded one, else the selected one, else the first. For
    /// example, switching from Tree with the second expiry expanded to Classic makes that expiry
    /// the selected page.
    /// </summary>
    private void ApplyDisplayMode()
    {
        if (Expirations.Count == 0)
        {
            return;
        }

        var active = Expirations.FirstOrDefault(e => e.IsExpanded) ??
                     SelectedExpiration ??
                     Expirations.FirstOrDefault();
        if (active is null)
        {
            return;
        }

        _suppressExpandCollapseHandler = true;
        try
        {
            if (IsFlatStrikeView)
            {
                foreach (var expiration in Expirations)
                {
                    expiration.IsExpanded = false;
                }

                // After this assignment _selectedExpiration is always active, so the check below
                // is true and activation also happens when the setter returned early for an
                // unchanged page.
                SelectedExpiration = active;
                if (ReferenceEquals(_selectedExpiration, active))
                {
                    ActivateExpiration(active);
                }

                RebuildVisibleRows();
                // The view is asked to collapse its tree, since the rows now list only the strikes
                // of one page.
                RequestCollapseAllExpirations?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                foreach (var expiration in Expirations)
                {
                    // In tree mode exactly the active expiry is expanded.
                    expiration.IsExpanded = ReferenceEquals(expiration, active);
                }

                if (!ReferenceEquals(_selectedExpiration, active))
                {
                    SetProperty(ref _selectedExpiration, active, nameof(SelectedExpiration));
                }

                ActivateExpiration(active);
                RebuildVisibleRows();
                RequestExpandExpiration?.Invoke(this, active);
            }
        }
        finally
        {
            _suppressExpandCollapseHandler = false;
        }
    }

    /// <summary>
    /// Creates one root row per expiry in ascending date order, so the first node is the nearest
    /// expiry, and gives each a fresh row id. No strikes are loaded here.
    /// </summary>
    private void BuildExpirationTree(IOptionsMetaData metaData)
    {
        ClearExpirations();

        foreach (var expiry in metaData.Expirations.OrderBy(x => x))
        {
            var expiration = new OptionChainExpirationNode(expiry)
            {
                RowId = Rows.AllocateRowId(),
                ParentRowId = 0,
            };
            Expirations.Add(expiration);
        }

        RebuildVisibleRows();
    }

    /// <summary>
    /// Rebuilds Rows from scratch inside a Suspend scope. Flat modes list only the selected
    /// expiry's strikes as root rows, or nothing when no expiry is selected. Tree mode lists every
    /// expiry, each followed by its strikes when they are loaded, with the strikes parented to that
    /// expiry's row id.
    /// </summary>
    private void RebuildVisibleRows()
    {
        using (Rows.Suspend())
        {
            Rows.Clear();

            if (IsFlatStrikeView)
            {
                var expiration = SelectedExpiration;
                if (expiration is null)
                {
                    return;
                }

                foreach (var strike in expiration.Strikes)
                {
                    AttachStrike(strike, parentRowId: 0);
                    Rows.Add(strike);
                }

                return;
            }

            foreach (var expiration in Expirations)
            {
                expiration.ParentRowId = 0;
                Rows.Add(expiration);

                if (!expiration.StrikesLoaded)
                {
                    continue;
                }

                foreach (var strike in expiration.Strikes)
                {
                    AttachStrike(strike, expiration.RowId);
                    Rows.Add(strike);
                }
            }
        }
    }

    /// <summary>
    /// A row id of 0 means none is assigned yet, so each strike keeps one id across rebuilds. The
    /// publisher callback lets the strike report its own content changes through Rows.
    /// </summary>
    private void AttachStrike(OptionChainStrikeNode strike, int parentRowId)
    {
        if (strike.RowId == 0)
        {
            strike.RowId = Rows.AllocateRowId();
        }

        strike.ParentRowId = parentRowId;
        strike.SetContentPublisher(() => Rows.PublishRowUpdate(strike));
    }

    /// <summary>
    /// Inserts strike rows right after their expiry row unless they are already there, and falls
    /// back to a full rebuild when the expiry row is missing. Only the row after the expiry is
    /// checked: a strike there whose ParentRowId equals the expiry's row id counts as present. For
    /// an expiry at index 3 with 12 strikes, rows 4 to 15 receive them.
    /// </summary>
    private void EnsureStrikesInRows(OptionChainExpirationNode expiration)
    {
        if (!expiration.StrikesLoaded || expiration.Strikes.Count == 0)
        {
            return;
        }

        var expirationIndex = Rows.IndexOf(expiration);
        if (expirationIndex < 0)
        {
            RebuildVisibleRows();
            return;
        }

        var firstChild = expirationIndex + 1;
        if (firstChild < Rows.Count && Rows[firstChild] is OptionChainStrikeNode { ParentRowId: { } parent } &&
            parent == expiration.RowId)
        {
            return;
        }

        for (var i = 0; i < expiration.Strikes.Count; i++)
        {
            var strike = expiration.Strikes[i];
            AttachStrike(strike, expiration.RowId);
            Rows.Insert(expirationIndex + 1 + i, strike);
        }
    }

    /// <summary>
    /// Waits for the dispatcher to process Loaded and then ApplicationIdle work, so the view has
    /// handled the new rows, then checks that neither cancellation nor a newer ApplyMetaDataAsync
    /// or Clear has happened. The same check follows every later wait.
    /// </summary>
    private async Task ExpandNearestExpirationDeferredAsync(IOptionsMetaData metaData, long version, CancellationToken cancellationToken)
    {
        await _dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Loaded);
        await _dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);

        if (cancellationToken.IsCancellationRequested || version != _applyVersion)
        {
            return;
        }

        var nearest = Expirations.FirstOrDefault();
        if (nearest is null)
        {
            return;
        }

        // Strikes of the nearest expiry are loaded, then a Background-priority wait lets the UI
        // catch up before the next check.
        EnsureStrikesLoaded(nearest, metaData);
        await _dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Background);

        if (cancellationToken.IsCancellationRequested || version != _applyVersion)
        {
            return;
        }

        nearest.IsAtmExpiry = true;

        // The flag stays set across the remaining awaits, so any expand or collapse callback
        // arriving during them is ignored.
        _suppressExpandCollapseHandler = true;
        try
        {
            // Written to the field so the setter's flat-mode activation does not run; quotes are
            // started explicitly below instead.
            SetProperty(ref _selectedExpiration, nearest, nameof(SelectedExpiration));
            if (IsFlatStrikeView)
            {
                nearest.IsExpanded = false;
            }
            else
            {
                nearest.IsExpanded = true;
                RequestExpandExpiration?.Invoke(this, nearest);
            }

            RebuildVisibleRows();

            await _dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Loaded);
            if (cancellationToken.IsCancellationRequested || version != _applyVersion)
            {
                return;
            }

            // Awaited, unlike most quote jobs, so the flag is released only once every batch of
            // this expiry has started or the job was cancelled.
            await RunQuoteWorkAsync(ct => StartQuotesBatchedAsync(nearest, ct)).ConfigureAwait(true);
        }
        finally
        {
            _suppressExpandCollapseHandler = false;
        }
    }

    /// <summary>
    /// Does nothing when strikes are already loaded. Otherwise the window is centred on
    /// windowReference when given, else on the metadata ATM for the expiry, else on the last
    /// underlying price, and holds StrikeCount strikes, or all of them when the count is 0.
    /// Styling, the applied-ATM record and the leg highlights are then refreshed; quotes are not
    /// started here.
    /// </summary>
    private void EnsureStrikesLoaded(OptionChainExpirationNode expiration, IOptionsMetaData metaData,
        decimal? windowReference = null)
    {
        if (expiration.StrikesLoaded)
        {
            return;
        }

        var atm = metaData.AtmStrikeFor(expiration.Expiry);

        var allContracts = metaData.OptionSymbolsFor(expiration.Expiry);
        var contracts = WindowAroundAtm(allContracts, windowReference ?? atm ?? _underlyingLast, StrikeCount);
        // Clears any strike nodes left in the collection while StrikesLoaded was false before
        // adding the new window.
        ClearStrikes(expiration);

        foreach (var (callSymbol, putSymbol) in contracts)
        {
            expiration.Strikes.Add(new OptionChainStrikeNode(
                expiration.Expiry,
                callSymbol.Strike,
                callSymbol,
                putSymbol,
                _marketDataProvider,
                _portfolioAccountProvider,
                IsUiSuspended,
                _dispatcher));
        }

        expiration.StrikesLoaded = true;

        ApplyStrikeColumnStyles(expiration, atm);
        _appliedAtmByExpiry[expiration.Expiry] = atm;
        ApplyLegHighlights();
    }

    private void ReloadStrikesForStrikeCountChange()
    {
        // Nothing is reloaded before metadata has been applied.
        if (_metaData is not { } metaData)
        {
            return;
        }

        RunQuoteWorkAsync(async ct =>
        {
            // Re-load strikes for any expiration that should still have content.
            // In Tree view, only the expanded one keeps its strikes loaded.
            // In Flat views, only the active page is restored.
            var toReload = Expirations
                .Where(e => IsFlatStrikeView ? ReferenceEquals(e, SelectedExpiration) : e.IsExpanded)
                .ToList();

            ClearStrikeSideSelection();

            // Reload ALL strikes for every loaded expiration, not just the expanded/selected one.
            // Otherwise non-expanded expirations keep their old StrikesLoaded=true and never refetch.
            // Always reload so the visible window is recentered around ATM after an ALL ↔ N change.
            foreach (var expiration in Expirations)
            {
                if (!expiration.StrikesLoaded)
                {
                    continue;
                }

                await StopQuotesBatchedAsync(expiration, ct).ConfigureAwait(true);
                ClearStrikes(expiration);
                _appliedAtmByExpiry.Remove(expiration.Expiry);
                expiration.StrikesLoaded = false;
                expiration.QuotesActive = false;
            }

            // Only the chosen expiries are loaded again with the new count and get quotes; the
            // others stay unloaded until they are expanded or selected.
            foreach (var expiration in toReload)
            {
                EnsureStrikesLoaded(expiration, metaData);
                await StartQuotesBatchedAsync(expiration, ct).ConfigureAwait(true);
            }

            RebuildVisibleRows();
            ApplyLegHighlights();

            // After reload, re-anchor the expiration that still has strikes (selected for flat,
            // expanded for tree) so the visible window stays centered on ATM.
            var scrollTarget = toReload.FirstOrDefault()
                               ?? SelectedExpiration;
            // The scroll request is sent only when the target has strikes; SelectedExpiration is
            // the fallback when nothing was reloaded.
            if (scrollTarget is not null && scrollTarget.Strikes.Count > 0)
            {
                RequestScrollToAtm?.Invoke(this, scrollTarget);
            }
        });
    }

    /// <summary>
    /// Returns strikesCount consecutive contracts around the reference price, or all of them when
    /// the count is 0 or less or covers the whole list. The first and last entries are read as the
    /// lowest and highest strikes, so the list is expected in ascending strike order.
    /// </summary>
    private static List<(OSISymbol Call, OSISymbol Put)> WindowAroundAtm(
        IReadOnlyList<(OSISymbol Call, OSISymbol Put)> contracts,
        decimal referencePrice,
        int strikesCount)
    {
        if (strikesCount <= 0 || contracts.Count == 0 || contracts.Count <= strikesCount)
        {
            return contracts as List<(OSISymbol, OSISymbol)> ?? [.. contracts];
        }

        var ordered = contracts as List<(OSISymbol Call, OSISymbol Put)> ?? [.. contracts];

        var windowSize = Math.Min(strikesCount, ordered.Count);
        var minStrike = ordered[0].Call.Strike;
        var maxStrike = ordered[^1].Call.Strike;

        int atmIndex;
        // A positive reference within the strike range picks the first strike at or above it;
        // otherwise the middle entry is used. Example: 20 strikes from 10 to 29 with reference
        // 15.5 give index 6, strike 16.
        if (referencePrice > 0 && referencePrice >= minStrike && referencePrice <= maxStrike)
        {
            atmIndex = ordered.FindIndex(s => s.Call.Strike >= referencePrice);
        }
        else
        {
            atmIndex = ordered.Count / 2;
        }

        // When no strike is at or above the reference, the last entry is used.
        if (atmIndex < 0)
        {
            atmIndex = ordered.Count - 1;
        }

        // Centres the window on the ATM index and clamps it to the list. With 20 entries and a
        // window of 12, index 6 gives start 0; index 15 gives min(9, 8) = 8, so entries 8 to 19;
        // the middle index 10 gives start 4.
        var start = Math.Max(0, Math.Min(atmIndex - windowSize / 2, ordered.Count - windowSize));

        return ordered.GetRange(start, windowSize);
    }

    /// <summary>
    /// Starts quotes on strikes whose call or put is not yet active, eight at a time with a
    /// dispatcher yield after each batch, and checks cancellation before every batch. QuotesActive
    /// is set before the first batch, so a cancelled start still counts as active and the next stop
    /// will run. When every strike is already active, QuotesActive simply reflects whether the
    /// expiry has strikes.
    /// </summary>
    private async Task StartQuotesBatchedAsync(OptionChainExpirationNode expiration,
        CancellationToken cancellationToken)
    {
        if (!expiration.StrikesLoaded)
        {
            return;
        }

        var strikes = expiration.Strikes
            .Where(s => !s.Call.IsActive || !s.Put.IsActive)
            .ToList();

        if (strikes.Count == 0)
        {
            expiration.QuotesActive = expiration.Strikes.Count > 0;
            return;
        }

        expiration.QuotesActive = true;

        for (var i = 0; i < strikes.Count; i += QuoteBatchSize)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var end = Math.Min(i + QuoteBatchSize, strikes.Count);
            for (var j = i; j < end; j++)
            {
                strikes[j].StartQuotes();
            }

            await YieldUiAsync().ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Stops quotes on every strike in batches over a copied list, so changes to Strikes during a
    /// yield do not affect the loop. QuotesActive turns false only after the last batch, so a
    /// cancelled stop leaves it true and a later stop repeats the work.
    /// </summary>
    private async Task StopQuotesBatchedAsync(OptionChainExpirationNode expiration,
        CancellationToken cancellationToken)
    {
        if (!expiration.QuotesActive)
        {
            return;
        }

        var strikes = expiration.Strikes.ToList();
        for (var i = 0; i < strikes.Count; i += QuoteBatchSize)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var end = Math.Min(i + QuoteBatchSize, strikes.Count);
            for (var j = i; j < end; j++)
            {
                strikes[j].StopQuotes();
            }

            await YieldUiAsync().ConfigureAwait(true);
        }

        expiration.QuotesActive = false;
    }

    /// <summary>
    /// Awaits an empty dispatcher operation at Background priority, which lets input and rendering,
    /// queued at higher priorities, run first.
    /// </summary>
    private Task YieldUiAsync()
    {
        return _dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Background).Task;
    }

    /// <summary>
    /// Runs one quote job at a time: any earlier job is cancelled before the new token source is
    /// created. Cancellation is swallowed and other exceptions are logged, so callers that do not
    /// await the task see no failure. ConfigureAwait(true) keeps the continuation on the dispatcher
    /// thread.
    /// </summary>
    private async Task RunQuoteWorkAsync(Func<CancellationToken, Task> work)
    {
        CancelQuoteWork();
        var cts = new CancellationTokenSource();
        _quoteWorkCts = cts;

        try
        {
            await work(cts.Token).ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            BaseUtils.Logging.LogException(ex, "Exception updating OptionChain quotes");
        }
    }

    /// <summary>
    /// An ObjectDisposedException from Cancel is ignored. The field is then disposed and set to
    /// null, so a second call does nothing.
    /// </summary>
    private void CancelQuoteWork()
    {
        try
        {
            _quoteWorkCts?.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }

        _quoteWorkCts?.Dispose();
        _quoteWorkCts = null;
    }

    /// <summary>
    /// Follows the underlying's Level-1 last price, sampled to at most one value per 250 ms and
    /// delivered on the dispatcher. Non-positive and unchanged prices are ignored; for example, a
    /// last of 101.25 after 101.20 updates _underlyingLast and restyles the ATM markers, while a
    /// repeated 101.25 does nothing.
    /// </summary>
    private void SubscribeUnderlying(IOptionsMetaData metaData)
    {
        _underlyingSubscription.Disposable = _marketDataProvider.GetLevel1Observable(metaData.Underlying)
            .Sample(TimeSpan.FromMilliseconds(250)) // throttle noisy underlying Level-1 updates
            .ObserveOn(_scheduler)
            .Subscribe(level1 =>
            {
                var last = level1?.Last.ToDecimal() ?? 0m;
                if (last <= 0 || last == _underlyingLast)
                {
                    return;
                }

                _underlyingLast = last;
                UpdateAtmMarkers();
            });
    }

    /// <summary>
    /// Restyles only expiries with loaded strikes, asking the metadata for each expiry's ATM
    /// strike.
    /// </summary>
    private void UpdateAtmMarkers()
    {
        if (_metaData is null || _underlyingLast <= 0)
        {
            return;
        }

        var metaData = _metaData;
        foreach (var expiration in Expirations)
        {
            if (!expiration.StrikesLoaded)
            {
                continue;
            }

            var atm = metaData.AtmStrikeFor(expiration.Expiry);

            // Idempotency key: skip if the ATM hasn't moved since we last applied column styles.
            if (_appliedAtmByExpiry.TryGetValue(expiration.Expiry, out var previous) && previous == atm)
            {
                continue;
            }

            _appliedAtmByExpiry[expiration.Expiry] = atm;
            ApplyStrikeColumnStyles(expiration, atm);
        }
    }

    /// <summary>
    /// Gives every strike its position, the ATM position and the count so each node can style its
    /// strike cell. The ATM position is -1 when there is no ATM or it lies outside the loaded
    /// window.
    /// </summary>
    private static void ApplyStrikeColumnStyles(OptionChainExpirationNode expiration, decimal? atm)
    {
        var strikes = expiration.Strikes;
        if (strikes.Count == 0)
        {
            return;
        }

        var atmIndex = atm is { } atmValue ? IndexOfStrike(strikes, atmValue) : -1;
        for (var i = 0; i < strikes.Count; i++)
        {
            strikes[i].ApplyStrikeColumnStyle(i, atmIndex, strikes.Count);
        }
    }

    /// <summary>
    /// Matches Strike by exact decimal equality and returns the first match, or -1.
    /// </summary>
    private static int IndexOfStrike(ObservableCollection<OptionChainStrikeNode> strikes, decimal atm)
    {
        for (var i = 0; i < strikes.Count; i++)
        {
            if (strikes[i].Strike == atm)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Each node has its quotes stopped and is disposed before the collection is emptied.
    /// </summary>
    private static void ClearStrikes(OptionChainExpirationNode expiration)
    {
        foreach (var strike in expiration.Strikes)
        {
            strike.StopQuotes();
            strike.Dispose();
        }

        expiration.Strikes.Clear();
    }

    /// <summary>
    /// Selections are cleared first, while the nodes still exist. Then each expiry's strikes are
    /// disposed and its flags reset, the collection and ATM records are emptied, Rows is cleared,
    /// and SelectedExpiration is set to null with a notification.
    /// </summary>
    private void ClearExpirations()
    {
        ClearStrikeSideSelection();
        foreach (var expiration in Expirations)
        {
            ClearStrikes(expiration);
            expiration.QuotesActive = false;
            expiration.StrikesLoaded = false;
            expiration.IsExpanded = false;
        }

        Expirations.Clear();
        _appliedAtmByExpiry.Clear();

        using (Rows.Suspend())
        {
            Rows.Clear();
        }

        SetProperty(ref _selectedExpiration, null, nameof(SelectedExpiration));
    }

    /// <summary>
    /// Cancels quote work, clears the chain including the underlying subscription, then disposes
    /// Rows and the subscription holder through _disposables.
    /// </summary>
    public void Dispose()
    {
        CancelQuoteWork();
        Clear();
        _disposables.Dispose();
    }
}
