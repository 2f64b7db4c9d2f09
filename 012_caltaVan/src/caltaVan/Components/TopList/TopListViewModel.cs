/*
 * View model for the top-list panel: a live grid of rows for one exchange and one ranking, with
 * its options persisted in component settings. The constructor restores saved options, sets the
 * default column sort, opens the data subscription and builds the title, in that order. Changing
 * the exchange or sort option repeats the last three steps, while the other options only write
 * back to settings. Each subscription passes a symbol-list cache into a level-1 market data
 * wrapper, whose change stream is turned into rows bound into TopListData. Selecting a row
 * publishes its symbol both on CurrentSymbolContext and to the context host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using caltaVan.Context;
using caltaVan.Core.Columns;
using caltaVan.Converters;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Models;
using caltaVan.UI.Enums;
using caltaVan.ViewModels;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Windows.Input;
using caltaVan.SettingsUtilityTools;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.TopLists;
using RalvoLio.DataClient.WatchedLists;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.WatchLists;

namespace caltaVan.Components.TopList;

[ComponentDeclaration(
    componentName: "TopList",
    viewType: typeof(TopListView),
    SettingsViewType = typeof(TopListSettingsView),
    FormType = FormTypeEnum.TopList,
    TypeWindows = TypeWindows.TopList,
    ToolbarKey = TopListWpfComponent.ComponentName,
    Title = TopListWpfComponent.ComponentLabel,
    HostType = typeof(TopListWpfComponent),
    DefaultWidth = 526,
    DefaultHeight = 440,
    DisableUpdateSymbolTitle = true,
    RibbonGroup = WpfShellRibbonGroup.General
)]
public class TopListViewModel : ObservableObject, IDisposable, IContextHostClient, IWpfHostAware, IPanelCaptionProvider, IZoomViewerViewModelProvider
{
    /// <summary>
    /// Everything disposed in Dispose, including _listSubscription, so the current list feed ends
    /// with the view model.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();
    /// <summary>
    /// Holds the current list's feed. Assigning a new Disposable disposes the previous one, so only
    /// one exchange/sort feed is live at a time.
    /// </summary>
    private readonly SerialDisposable _listSubscription = new();
    private readonly Subject<ISymbolContext> _currentSymbolContext = new();
    private readonly ColumnDefinitionProvider<TopListDataRow> _columnDefinitionProvider = new(DefaultDisplayedColumns);
    private readonly RalvoLio.DataClient.Subscriptions.IMarketDataProvider _marketDataProvider;
    private readonly RalvoLio.DataClient.TopLists.TopListSymbolProvider _topListSymbolProvider;
    private readonly IComponentSettings _settings;

    /// <summary>
    /// Set while ApplyFromNode runs, so setters do not write the values they are reading back into
    /// settings.
    /// </summary>
    private bool _applyingSettings;
    /// <summary>
    /// Stops the exchange and sort setters from resubscribing while settings load, so the
    /// constructor opens one feed instead of up to three.
    /// </summary>
    private bool _suppressSubscriptionUpdate;
    private bool _showFilterPanel;
    private bool _showAutoFilterRow;
    private string _filter;
    private bool _isWpfHosted;
    /// <summary>
    /// The defaults are the first entry of each option array, which is "All" and "Most Active".
    /// </summary>
    private TopListExchangeOption _selectedExchange = ExchangeOptions[0];
    private TopListSortOption _selectedSortOption = SortOptions[0];
    private string _listTitle = "Top List";
    private bool _isFlashingEnabled = true;
    private IZoomViewerViewModelProvider _zoomViewerViewModelProviderImplementation;

    public ZoomViewerViewModel ZoomViewerViewModel { get; } = new();
    public IEnumerable<TopListExchangeOption> AvailableExchanges { get; } = ExchangeOptions;
    public IEnumerable<TopListSortOption> AvailableSortOptions { get; } = SortOptions;
    public BindingList<TopListDataRow> TopListData { get; } = [];

    public TopListViewModel(
        RalvoLio.DataClient.Subscriptions.IMarketDataProvider marketDataProvider,
        RalvoLio.DataClient.TopLists.TopListSymbolProvider topListSymbolProvider,
        IComponentSettings settings)
    {
        _marketDataProvider = marketDataProvider;
        _topListSymbolProvider = topListSymbolProvider;
        _settings = settings;

        ColumnDefinition = _columnDefinitionProvider.ColumnDefinition;
        SelectItemCommand = new RelayCommand<TopListDataRow>(OnSelectItem, item => item != null);

        _subscriptions.Add(_listSubscription);
        _subscriptions.Add(ZoomViewerViewModel.HideZoomOnDefaultScale());
        _subscriptions.Add(_columnDefinitionProvider.ApplyColumnSettings(_settings.Child("Columns")));

        // This must run before UpdateSubscription, because the suppressed setters do not
        // resubscribe and the first feed has to use the restored exchange and sort.
        ApplyFromNode();
        ApplyDefaultSort();
        UpdateSubscription();
        RefreshListTitle();
    }

    public bool IsWpfHosted { get => _isWpfHosted; set => SetProperty(ref _isWpfHosted, value); }
    public bool IsFlashingEnabled
    {
        get => _isFlashingEnabled;
        set
        {
            if (SetProperty(ref _isFlashingEnabled, value) && !_applyingSettings)
                _settings.Set(nameof(IsFlashingEnabled), value);
        }
    }

    public bool ShowFilterPanel
    {
        get => _showFilterPanel;
        set
        {
            if (SetProperty(ref _showFilterPanel, value) && !_applyingSettings)
                _settings.Set(nameof(ShowFilterPanel), value);
        }
    }

    public bool ShowAutoFilterRow
    {
        get => _showAutoFilterRow;
        set
        {
            if (SetProperty(ref _showAutoFilterRow, value) && !_applyingSettings)
                _settings.Set(nameof(ShowAutoFilterRow), value);
        }
    }

    public string Filter
    {
        get => _filter;
        set
        {
            // The value is expanded before the comparison, so both the stored and the compared
            // string are the expanded form, including when ApplyFromNode restores it.
            value = NumberHumanizerConverter.ExpandHumanizedLiteralsInFilter(value);

            if (SetProperty(ref _filter, value) && !_applyingSettings)
                _settings.Set(nameof(Filter), value);
        }
    }

    public ColumnDefinitionViewModel ColumnDefinition { get; }
    public BindingList<Column> Columns => ColumnDefinition.Columns;
    public ICommand SelectItemCommand { get; }
    public IObservable<ISymbolContext> CurrentSymbolContext => _currentSymbolContext.AsObservable();
    public ContextHost ContextHost { get; set; }

    public TopListExchangeOption SelectedExchange
    {
        get => _selectedExchange;
        set
        {
            // An unchanged value returns before any settings write. During ApplyFromNode the
            // suppression flag also returns early, which skips the sort, resubscribe and title
            // steps.
            if (!SetProperty(ref _selectedExchange, value) || _suppressSubscriptionUpdate)
                return;

            // Stores the enum Value rather than the option object; ApplyFromNode maps it back to
            // an entry of ExchangeOptions.
            if (!_applyingSettings)
                _settings.Set(nameof(SelectedExchange), value.Value);

            ApplyDefaultSort();
            UpdateSubscription();
            RefreshListTitle();
        }
    }

    public TopListSortOption SelectedSortOption
    {
        get => _selectedSortOption;
        set
        {
            if (!SetProperty(ref _selectedSortOption, value) || _suppressSubscriptionUpdate)
                return;

            if (!_applyingSettings)
                _settings.Set(nameof(SelectedSortOption), value.Value);

            ApplyDefaultSort();
            UpdateSubscription();
            RefreshListTitle();
        }
    }

    public string ListTitle
    {
        get => _listTitle;
        private set => SetProperty(ref _listTitle, value);
    }

    /// <summary>
    /// Computed with no backing field, so RefreshListTitle raises its change notification by hand.
    /// Example: OTC with Most Active gives "Top List: OTC - Most Active".
    /// </summary>
    public string PanelCaption => $"{TopListWpfComponent.ComponentLabel}: {SelectedExchange.DisplayName} - {SelectedSortOption.DisplayName}";

    /// <summary>
    /// The old feed is disposed before the rows are cleared, so it can no longer bind into
    /// TopListData once the list has been emptied.
    /// </summary>
    private void UpdateSubscription()
    {
        _listSubscription.Disposable = Disposable.Empty;
        TopListData.Clear();

        TopListKey key = new(SelectedExchange.Value, SelectedSortOption.Value);
        IDisposableWatchedListCache<string> topListCache = _topListSymbolProvider[key];
        WatchedLevel1DataProvider<string> wrapper = new(_marketDataProvider, topListCache);

        IDisposable dataSub = wrapper.WatchedL1Data.Connect()
            .Transform(row => new TopListDataRow(row.Data))
            .ObserveOn(SynchronizationContext.Current)
            .Bind(TopListData)
            .Subscribe();

        // Disposed together when the next feed replaces it or when the view model is disposed: the
        // binding first, then the wrapper, then the cache.
        _listSubscription.Disposable = new CompositeDisposable(dataSub, wrapper, topListCache);
    }

    /// <summary>
    /// Each option is applied only if its key exists in settings; missing keys keep the current
    /// default.
    /// </summary>
    private void ApplyFromNode()
    {
        _applyingSettings = true;
        _suppressSubscriptionUpdate = true;

        try
        {
            if (_settings.HasValue(nameof(Filter)))
                Filter = _settings.ValueOf(nameof(Filter), Filter) ?? Filter;

            if (_settings.HasValue(nameof(ShowFilterPanel)))
                ShowFilterPanel = _settings.ValueOf(nameof(ShowFilterPanel), ShowFilterPanel);

            if (_settings.HasValue(nameof(ShowAutoFilterRow)))
                ShowAutoFilterRow = _settings.ValueOf(nameof(ShowAutoFilterRow), ShowAutoFilterRow);

            if (_settings.HasValue(nameof(SelectedExchange)))
            {
                var exchange = _settings.ValueOf(nameof(SelectedExchange), SelectedExchange.Value);
                // An unknown stored value falls back to the first option. For example, a saved
                // exchange no longer in ExchangeOptions restores as "All".
                SelectedExchange = ExchangeOptions.FirstOrDefault(x => x.Value == exchange) ?? ExchangeOptions[0];
            }

            if (_settings.HasValue(nameof(SelectedSortOption)))
            {
                var sort = _settings.ValueOf(nameof(SelectedSortOption), SelectedSortOption.Value);
                SelectedSortOption = SortOptions.FirstOrDefault(x => x.Value == sort) ?? SortOptions[0];
            }
        }
        finally
        {
            // The finally block resets both flags even if reading settings throws, so later user
            // changes still persist and resubscribe.
            _suppressSubscriptionUpdate = false;
            _applyingSettings = false;
        }
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
        _currentSymbolContext.Dispose();
    }

    private void OnSelectItem(TopListDataRow? item)
    {
        // Rows with a blank symbol publish nothing.
        if (item == null || string.IsNullOrWhiteSpace(item.Symbol))
            return;

        _currentSymbolContext.OnNext(new SymbolContext(item.Symbol, GroupSymbolChangeStatus.NoChartsRequested, true));
        Context.ContextHostPublish.PublishSymbol(this, item.Symbol);
    }

    private void RefreshListTitle()
    {
        // ALL is left out of the title. For example, ALL with Most Active gives "Top List - Most
        // Active", and OTC gives "Top List - OTC - Most Active".
        var exchange = SelectedExchange.Value == ExchangeEnum.ALL ? string.Empty : $"{SelectedExchange.DisplayName} - ";
        ListTitle = $"{TopListWpfComponent.ComponentLabel} - {exchange}{SelectedSortOption.DisplayName}";
        OnPropertyChanged(nameof(PanelCaption));
    }

    /// <summary>
    /// Clears every column's sort, then makes one field the primary sort (index 0). Example:
    /// PercentChangeDown sorts LivePricing.DayPctChanged ascending. If that column is not in the
    /// definition, the grid is left unsorted. Any unlisted enum value falls back to percent change
    /// descending.
    /// </summary>
    private void ApplyDefaultSort()
    {
        foreach (var col in Columns)
        {
            col.SortOrder = SortOrder.None;
            col.SortIndex = -1;
        }

        var (fieldName, ascending) = SelectedSortOption.Value switch
        {
            TopListEnum.MostActive => ("LivePricing.Volume", false),
            TopListEnum.PercentChangeUp => ("LivePricing.DayPctChanged", false),
            TopListEnum.PercentChangeDown => ("LivePricing.DayPctChanged", true),
            TopListEnum.NetChangeUp => ("LivePricing.DayChanged", false),
            TopListEnum.NetChangeDown => ("LivePricing.DayChanged", true),
            _ => ("LivePricing.DayPctChanged", false),
        };

        var column = ColumnDefinition.ColumnByField(fieldName);
        if (column == null)
            return;

        column.SortOrder = ascending ? SortOrder.Asc : SortOrder.Desc;
        column.SortIndex = 0;
    }

    /// <summary>
    /// Index 0 of each array is both the starting value and the fallback for unknown saved values,
    /// so the order matters.
    /// </summary>
    private static readonly TopListExchangeOption[] ExchangeOptions =
    [
        new(ExchangeEnum.ALL, "All"),
        new(ExchangeEnum.PinkSheets, "OTC"),
    ];

    private static readonly TopListSortOption[] SortOptions =
    [
        new(TopListEnum.MostActive, "Most Active"),
        new(TopListEnum.PercentChangeUp, "% Change Up"),
        new(TopListEnum.PercentChangeDown, "% Change Down"),
        new(TopListEnum.NetChangeUp, "Net Change Up"),
        new(TopListEnum.NetChangeDown, "Net Change Down"),
    ];

    /// <summary>
    /// Given to the column definition provider as the columns shown before any saved column
    /// settings are applied.
    /// </summary>
    private static readonly string[] DefaultDisplayedColumns =
    [
        "Symbol",
        "Description",
        "LivePricing.LastPrice",
        "LivePricing.DayChanged",
        "LivePricing.DayPctChanged",
        "LivePricing.Volume",
    ];
}
