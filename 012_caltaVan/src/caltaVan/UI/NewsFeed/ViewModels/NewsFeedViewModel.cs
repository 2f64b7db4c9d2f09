/*
 * Backs a news scanner window. It lets the user pick, edit, save, rename, delete, import and
 * export filter presets, and it shows a live, paged story list driven by the current preset's
 * query. Assigning CurrentPreset disposes the old preset's subscriptions, swaps a read-only preset
 * for an editable clone, reloads the filter view models from the query and subscribes to the
 * preset's query, dirty state and symbol list. Filter edits are saved into the preset query, mark
 * it dirty and go through OnQueryChanged into an 800 ms cooldown. The cooldown calls
 * SubscribeToNewsFeed, which chains each subscription after the previous one. Stories come from a
 * cache keyed by a registered index and are projected to row view models on a dispatcher
 * scheduler, and ApplyFromNode and SnapshotSettings restore and persist the window state.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Threading;
using Trader.Common.Core.Component;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Core.Threading;
using caltaVan.Core.Utils;
using caltaVan.Extensions;
using caltaVan.Json;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.NewsFeed.Extensions;
using caltaVan.UI.NewsFeed.Json;
using caltaVan.UI.NewsFeed.Services;
using caltaVan.UI.NewsFeed.Utils;
using caltaVan.UI.NewsFeed.Views;
using caltaVan.UI.Scanner.Records;
using caltaVan.UI.Scanner.Service;
using caltaVan.ViewModels;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.Infragistics.Extensions;
using RalvoLio.Models.Threading;
using RalvoLio.Models.News.NewsFeed;
using RalvoLio.BaseClasses.Helpers;
using RalvoLio.BaseClasses.Settings;
using RalvoLio.BaseClasses.Settings.Instances;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Newsfeed;
using MyPreset = caltaVan.UI.NewsFeed.Json.Preset;

namespace caltaVan.UI.NewsFeed.ViewModels;

[ComponentDeclaration(
    "NewsFeed",
    typeof(NewsFeedView),
    FormType           = FormTypeEnum.NewsFeed,
    TypeWindows        = TypeWindows.NewsFeed,
    ToolbarKey         = "NewsFeed",
    Title              = "News Scanner",
    HostType           = typeof(NewsFeedWpfComponent),
    MaxInstances       = 3,
    MaxInstancesConfigKey = "NewsFeed.MaxInstances",
    DisableUpdateSymbolTitle = true,
    Aliases            = "News Scanner",
    RibbonGroup        = WpfShellRibbonGroup.Symbol)]
public partial class NewsFeedViewModel : SymbolViewModel, IComponentSettingsSnapshot, IZoomViewerViewModelProvider, IDisposable
{
    /// <summary>
    /// Shared, immutable pieces that UpdateTexts assembles into RequestSummary.
    /// </summary>
    private static readonly FormattedText TextFilters = new("Filters: ");
    private static readonly FormattedText TextSeparator = new(", ");
    private static readonly FormattedText TextNone = new("None", true);
    private static readonly FormattedText TextPaused = new("Filters paused while viewing ");

    /// <summary>
    /// Callbacks run by UpdateCommands to re-evaluate command enablement; foreach over a null list
    /// throws, so this must be set before the first UpdateCommands call, which happens when
    /// CurrentPreset is first assigned.
    /// </summary>
    private List<Action> _notifyCanExecuteChangedActions;

    public IReadOnlyList<ActionEntry> PresetActions { get; }
    public IReadOnlyList<ActionEntry> Actions { get; }

    /// <summary>
    /// Called when the current preset's IsDirty changes and after SwitchToClone, so that the preset
    /// buttons refresh their CanExecute state.
    /// </summary>
    public void UpdateCommands()
    {
        foreach (var action in _notifyCanExecuteChangedActions)
        {
            action();
        }
    }

    [RelayCommand(CanExecute = nameof(CanUndoChangesInPreset))]
    private void UndoChangesInPreset()
    {
        // The guard is repeated because the generated command method can still be invoked directly
        // while CanExecute is stale.
        if (!CanUndoChangesInPreset())
        {
            return;
        }

        CurrentPreset.Undo();
        // Undo restores the preset's query, so the filter view models are reloaded from it to
        // match.
        LoadFilters();
    }

    /// <summary>
    /// When this returns true, the attribute lets the compiler treat CurrentPreset as non-null at
    /// the call site.
    /// </summary>
    [MemberNotNullWhen(true, nameof(CurrentPreset))]
    private bool CanUndoChangesInPreset()
    {
        return CurrentPreset?.IsDirty ?? false;
    }

    [RelayCommand(CanExecute = nameof(CanSavePreset))]
    private async Task SavePreset()
    {
        if (!CanSavePreset())
            return;

        var preset = CurrentPreset;

        // Saving under a name that a read-only preset already uses (case-insensitive) first asks
        // for a new name; cancelling the dialog aborts the save.
        if (PresetProvider.ReadOnlyPresets.Select(x => x.Name).ToList().Contains(preset.Name, StringComparer.InvariantCultureIgnoreCase))
        {
            var forbiddenNames = PresetManager.GetForbiddenNames(preset);
            var newName = await DialogService.ShowNamingDialog(preset.Name, "Save", "Save", forbiddenNames, true);
            if (string.IsNullOrEmpty(newName))
                return;

            preset.Name = newName;
        }

        // Saves the view model into its preset, then persists the whole provider list.
        preset.Save();
        PresetProvider.SavePresets();
    }

    [MemberNotNullWhen(true, nameof(CurrentPreset))]
    private bool CanSavePreset()
    {
        if (CurrentPreset == null)
            return false;

        if (CurrentPreset.IsReadOnly)
            return false;

        if (!CurrentPreset.IsDirty)
            return false;

        // The custom preset can't be saved in place; it leaves that state only through
        // SavePresetAsNew or RenamePreset.
        if (PresetManager.IsCustom(CurrentPreset))
            return false;

        return true;
    }

    [RelayCommand(CanExecute = nameof(CanSavePresetAsNew))]
    private async Task SavePresetAsNew()
    {
        if (!CanSavePresetAsNew())
            return;

        var forbiddenNames = PresetManager.GetForbiddenNames();
        var current = CurrentPreset;
        var newName = await DialogService.ShowNamingDialog(current.Name, "Save as new", "Save", forbiddenNames, true);
        if (string.IsNullOrEmpty(newName))
            return;

        // The clone is the one saved and added, so the original view model keeps its state; the
        // clone is made writable even when the source was read-only.
        var preset = current.Clone();
        preset.Name = newName;
        preset.IsReadOnly = false;
        preset.Save();
        var useMyPreset = preset.Preset;
        PresetProvider.Add(useMyPreset);
        // Presets wraps provider entries in its own view models, so the wrapper is looked up
        // instead of using the clone. The assignment triggers OnCurrentPresetChanged, which
        // reloads the filters and subscriptions.
        CurrentPreset = Presets.ByPreset(useMyPreset);

        // Drop preset from preset manager in case it was last known preset
        if (PresetManager.IsCustom(current)) PresetManager.Custom = null;

    }

    [MemberNotNullWhen(true, nameof(CurrentPreset))]
    private bool CanSavePresetAsNew()
    {
        return CurrentPreset != null;
    }

    [RelayCommand(CanExecute = nameof(CanRenamePreset))]
    private async Task RenamePreset()
    {
        if (!CanRenamePreset())
            return;

        var current = CurrentPreset;
        var forbiddenNames = PresetManager.GetForbiddenNames(current);
        var newName = await DialogService.ShowNamingDialog(current.Name, "Rename", "Save", forbiddenNames, true);
        if (string.IsNullOrEmpty(newName))
            return;

        // The custom preset isn't held by the provider, so renaming it means clearing Custom,
        // saving under the new name and adding it as a normal preset.
        if (PresetManager.IsCustom(current))
        {
            // Custom preset isn't in PresetProvider yet; promote it into the preset list.
            PresetManager.Custom = null;
            current.Name = newName;
            current.Save();
            PresetProvider.Add(current.Preset);
            CurrentPreset = current;
            return;
        }

        // The provider performs the rename, and the name it returns is copied back onto the view
        // model.
        current.Name = PresetProvider.Rename(current.Preset, newName).Name;
    }

    [MemberNotNullWhen(true, nameof(CurrentPreset))]
    private bool CanRenamePreset()
    {
        // Presets.Contains excludes clones of read-only presets that haven't been promoted yet.
        return CurrentPreset is { IsReadOnly: false } && Presets.Contains(CurrentPreset) && !PresetManager.IsCustom(CurrentPreset);
    }

    [RelayCommand(CanExecute = nameof(CanDeletePreset))]
    private void DeletePreset()
    {
        if (!CanDeletePreset())
            return;

        var current = CurrentPreset;
        // The custom preset is dropped by clearing Custom; any other preset is removed from the
        // provider.
        if (PresetManager.IsCustom(current))
        {
            PresetManager.Custom = null;
        }
        else
        {
            PresetProvider.Remove(current.Preset);
        }

        // Fallback order after a delete is the first remaining preset, then the first read-only
        // preset, and if neither exists, a fresh default custom preset.
        var presetToLoad = Presets.FirstOrDefault() ?? PresetManager.ReadOnlyPresets.FirstOrDefault();
        if (presetToLoad == null)
        {
            PresetManager.Custom = NewsFeedUtils.CreateDefaultPreset();
            presetToLoad = PresetManager.Custom;
        }

        CurrentPreset = presetToLoad;
    }

    [MemberNotNullWhen(true, nameof(CurrentPreset))]
    private bool CanDeletePreset()
    {
        if (CurrentPreset == null)
            return false;

        if (CurrentPreset.IsReadOnly)
            return false;

        if (!Presets.Contains(CurrentPreset))
            return false;

        return true;
    }

    [RelayCommand(CanExecute = nameof(CanExportPreset))]
    private async Task ExportPreset()
    {
        if (!CanExportPreset())
            return;

        var preset = CurrentPreset;
        // A dirty preset is saved first; if CanSavePreset rejects it (for example the custom
        // preset), the export still writes the current in-memory values.
        if (preset.IsDirty)
        {
            await SavePreset();
        }

        var path = DialogService.ShowExportPresetDialog(preset.Name);
        if (string.IsNullOrEmpty(path))
            return;

        // Only the name, query and selected filter names are written; the copy leaves out the
        // read-only flag and the symbols.
        var cloned = new MyPreset
        {
            Name                = preset.Name,
            Query               = preset.Query,
            SelectedFilterNames = [.. preset.SelectedFilterNames]
        };
        var json = JsonSerializer.ToJson(cloned, SerializeOptions.AsIndented);
        try
        {
            // After ConfigureAwait(false) the rest of the method may run on a thread-pool thread.
            // Write failures are only logged, and Explorer isn't opened.
            await File.WriteAllTextAsync(path, json).ConfigureAwait(false);
            OpenInExplorer(path);
        }
        catch (Exception exc)
        {
            BaseUtils.Logging.LogException(exc);
        }
    }

    [MemberNotNullWhen(true, nameof(CurrentPreset))]
    private bool CanExportPreset()
    {
        // Null compares unequal to false, so a missing preset disables export.
        return CurrentPreset?.IsReadOnly == false;
    }

    [RelayCommand]
    private async Task ImportPreset()
    {
        var path = DialogService.ShowImportPresetDialog();
        if (string.IsNullOrEmpty(path))
            return;

        MyPreset? preset;
        try
        {
            // ConfigureAwait(true) resumes on the captured context, where the naming dialog and
            // the Presets and CurrentPreset updates below then run.
            var json = await File.ReadAllTextAsync(path).ConfigureAwait(true);
            preset = JsonSerializer.FromJson<MyPreset>(json);
        }
        catch (Exception exc)
        {
            // Both unreadable files and malformed JSON end here: the error is logged and nothing
            // is imported.
            BaseUtils.Logging.LogException(exc);
            return;
        }

        if (preset == null)
        {
            Debugger.Break();
            return;
        }

        // Imported presets are always editable, whatever flag the file carried.
        preset.IsReadOnly = false;

        // The duplicate check is ordinal and case-insensitive. If the rename dialog is cancelled,
        // the preset is still added under its original name.
        if (Presets.Any(x => x.Name.Equals(preset.Name, StringComparison.OrdinalIgnoreCase)))
        {
            var forbiddenNames = PresetManager.GetForbiddenNames();
            var newName = await DialogService.ShowNamingDialog(preset.Name, "Rename - duplicate name", "Save", forbiddenNames, true);
            if (!string.IsNullOrEmpty(newName))
            {
                preset.Name = newName;
            }
        }

        PresetProvider.Add(preset);
        CurrentPreset = Presets.ByPreset(preset);
    }

    [RelayCommand]
    private async Task CreateNewPreset()
    {
        var forbiddenNames = PresetManager.GetForbiddenNames();
        // The dialog is pre-filled with the first free generated name and rejects the forbidden
        // names.
        var name = await DialogService.ShowNamingDialog(GeneratePresetName(), "Add New Preset", "Save", forbiddenNames, true);
        if (string.IsNullOrEmpty(name))
            return;

        var preset = new MyPreset
        {
            Name       = name,
            IsReadOnly = false,
            Query      = NewsFeedUtils.CreateDefaultQuery()
        };
        PresetProvider.Add(preset);
        CurrentPreset = Presets.ByPreset(preset);
    }

    private static void OpenInExplorer(string filePath)
    {
        if (File.Exists(filePath))
        {
            // The /select switch opens Explorer with the exported file highlighted; it is only
            // launched when the file exists.
            System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + filePath + "\"");
        }
    }

    private string GeneratePresetName()
    {
        // The comparison is case-insensitive. With "New Preset - 1" and "new preset - 2" present,
        // index climbs to 3 and "New Preset - 3" is returned.
        var names = new HashSet<string>(Presets.Select(p => p.Name), StringComparer.InvariantCultureIgnoreCase);
        var index = 1;
        var currentName = $"{"New Preset - "}{index}";
        while (names.Contains(currentName))
        {
            index++;
            currentName = $"{"New Preset - "}{index}";
        }

        return currentName;
    }

    private const string SettingsKey = "NewsFeedData";
    /// <summary>
    /// Page size for historical loads; CreateLoadMoreStoriesQuery derives the next page number from
    /// ItemsCount divided by this.
    /// </summary>
    private const int    PageSize    = 25;

    private readonly CompositeDisposable    _disposables;
    private readonly IComponentSettings     _settings;
    /// <summary>
    /// Subscriptions to the current editable preset; replaced on every preset change.
    /// </summary>
    private          CompositeDisposable? _presetDisposables;
    /// <summary>
    /// Watches the editable clone of a read-only preset until its first edit; disposed by
    /// SwitchToClone or on the next preset change.
    /// </summary>
    private          IDisposable?       _cloneDisposable;
    /// <summary>
    /// Set while SelectSymbol changes Symbol, so OnSymbolChanged doesn't rewrite the preset's
    /// symbol list.
    /// </summary>
    private          bool                 _isChangingSymbol;
    private          bool                 _isDisposing;
    private          NewsFeedStoryViewModel? _selectedStory;

    /// <summary>
    /// Re-entrancy guard: OnFilterChanged ignores callbacks raised while a filter is being reset or
    /// saved into the query.
    /// </summary>
    private bool _changingFilters = false;

    /// <summary>
    /// Tail of the chain of subscribe tasks. Each new subscription awaits it, and Dispose
    /// unsubscribes only after it completes.
    /// </summary>
    private Task _taskQuery = Task.CompletedTask;

    public IPresetProvider PresetProvider { get; }
    public INewsfeedApi NewsfeedApi { get; }
    public Dispatcher Dispatcher { get; }
    public ISchedulerProvider SchedulerProvider { get; }
    public IDialogService DialogService { get; }
    public IJsonSerializer JsonSerializer { get; }
    public PresetManager PresetManager { get; }
    public IMarketDataService MarketDataService { get; }
    public LocalScheduler Scheduler { get; }
    /// <summary>
    /// Slot registered per instance; it keys this window's story cache and subscription in
    /// NewsfeedApi and is released in Dispose.
    /// </summary>
    private int Index { get; } = IndexProvider.Register();

    public ZoomViewerViewModel ZoomViewerViewModel { get; } = new();

    public ObservableCollection<FormattedText> RequestSummary { get; } = [];

    /// <summary>
    /// True when the preset has focus symbols; queries are then replaced by a symbol-focused query
    /// and the summary shows the paused text. A null preset yields false.
    /// </summary>
    public bool AreFiltersPaused => CurrentPreset?.Symbols.Count > 0;

    public IReadOnlyList<FeedDefinition> AvailableFeeds { get; } = NewsFeedUtils.FeedDefinitions;

    public ObservableCollection<INewsFeedStoryRow> StoryRows { get; }

    public NewsFeedStoryViewModel? SelectedStory
    {
        get => _selectedStory;
        set => SetProperty(ref _selectedStory, value);
    }

    public IReadOnlyList<GroupedFilters> FiltersGroups { get; }

    public ObservableCollection<FilterViewModel> Filters { get; } = [];

    public ObservableCollection<PresetViewModel> Presets { get; }

    [ObservableProperty] private bool _showEditor;
    [ObservableProperty] private PresetViewModel? _currentPreset;
    [ObservableProperty] private PresetViewModel? _selectedPreset;
    [ObservableProperty] private NewsFeedDisplayMode _displayMode;
    [ObservableProperty] private bool _preferDirectArticleLinks = true;
    /// <summary>
    /// Number of stories currently in the cache, updated on each cache change; compared with
    /// TotalResults to decide whether more pages exist.
    /// </summary>
    [ObservableProperty] private long _itemsCount;
    [ObservableProperty] private long _totalResults;
    /// <summary>
    /// The three request counters are only incremented, so each change signals the view to scroll;
    /// their values carry no meaning.
    /// </summary>
    [ObservableProperty] private long _scrollToTopRequest;
    [ObservableProperty] private long _scrollItemsPageUpRequest;
    [ObservableProperty] private long _scrollItemsPageDownRequest;
    [ObservableProperty] private bool _isLoadingResults;
    [ObservableProperty] private bool _twoWaySymbolBinding = true;

    /// <summary>
    /// Built with an 800 ms span and SubscribeToNewsFeed as its callback; OnQueryChanged is the
    /// only place that feeds it.
    /// </summary>
    private readonly EventCooldown<NewsFeedPagedQuery?> _queryCooldown;
    /// <summary>
    /// False while a preset is being switched or its filters loaded. During that time EnableFilter
    /// and DisableFilter leave the preset's selected filter names alone, and OnFilterChanged
    /// ignores changes.
    /// </summary>
    private bool _isPresetLoaded;

    public NewsFeedViewModel(IPresetProvider presetProvider, INewsfeedApi newsfeedApi, IMarketDataService marketDataService, Dispatcher dispatcher, ISchedulerProvider schedulerProvider, IDialogService dialogService, IJsonSerializer jsonSerializer, IComponentSettings settings)
    {
        PresetProvider  = presetProvider ?? throw new ArgumentNullException(nameof(presetProvider));
        Dispatcher      = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        SchedulerProvider = schedulerProvider ?? throw new ArgumentNullException(nameof(schedulerProvider));
        NewsfeedApi       = newsfeedApi ?? throw new ArgumentNullException(nameof(newsfeedApi));
        MarketDataService = marketDataService ?? throw new ArgumentNullException(nameof(marketDataService));
        DialogService     = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        JsonSerializer    = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        // A default custom preset exists from the start, so the CurrentPreset assignment below
        // normally has a value.
        PresetManager     = new PresetManager(PresetProvider) { Custom = NewsFeedUtils.CreateDefaultPreset() };
        Presets           = PresetManager.Combined;
        // Filter groups must exist before CurrentPreset is assigned, because
        // OnCurrentPresetChanged loads every filter in them.
        FiltersGroups     = CreateFilters();

        _queryCooldown = new EventCooldown<NewsFeedPagedQuery?>(TimeSpan.FromMilliseconds(800), SubscribeToNewsFeed);

        // Story rows and the item count are marshalled to the UI dispatcher at Render priority.
        Scheduler = new ViewDispatcherRxScheduler(dispatcher, DispatcherPriority.Render);
        _disposables = new CompositeDisposable(_queryCooldown, PresetManager, ZoomViewerViewModel.HideZoomOnDefaultScale());

        var cache = NewsfeedApi.Stories(Index);
        // Publish shares one upstream cache subscription between the row collection and the count
        // updater. It is connected only after both are attached, so neither misses the initial
        // changes.
        var subject = cache.Connect().Publish();
        var obsStories = new StoriesObservableCache(subject, ToViewModel, Scheduler);
        StoryRows = obsStories.ObservableCollection;
        _disposables.Add(obsStories);

        _disposables.Add(subject.ObserveOn(Scheduler).Subscribe(x =>
        {
            // The count is read from the cache itself rather than from the change set.
            ItemsCount = cache.Count;
        }));
        _disposables.Add(subject.Connect());

        // No ObserveOn here, so TotalResults is set on whichever thread the API emits from.
        _disposables.Add(NewsfeedApi.ObserveTotalCount(Index)
            .Subscribe(x => TotalResults = x));
        (PresetActions, Actions) = CreateActions();

        // Triggers OnCurrentPresetChanged, which loads the filters and wires the preset
        // subscriptions.
        CurrentPreset = PresetManager.Custom ?? PresetManager.ReadOnlyPresets.FirstOrDefault();

        // The current query is resubscribed whenever market data streaming starts or the news feed
        // reports a connection, so a reconnect restores the stream.
        _disposables.Add(MarketDataService.ConnectionPhaseObservable
            .Where(phase => phase == ConnectionPhase.StreamingStarted)
            .Subscribe(_ => OnQueryChanged(CurrentPreset?.Query)));

        _disposables.Add(NewsfeedApi.NewsfeedConnectionState
            .Where(connected => connected)
            .Subscribe(_ => OnQueryChanged(CurrentPreset?.Query)));

        UpdateTexts();
        _settings = settings;
        // Restored settings are applied last, so they override the defaults set above.
        ApplyFromNode(settings);
    }

    public void Dispose()
    {
        // Set first, so queued cooldown callbacks and pending subscribe tasks return early.
        _isDisposing = true;
        _disposables?.Dispose();
        _cloneDisposable?.Dispose();
        _presetDisposables?.Dispose();
        // Unsubscribes only after the last queued subscribe task finishes, so no subscription
        // completes after the unsubscribe.
        _taskQuery.ContinueWith(_ => NewsfeedApi.UnSubscribe(Index)).ConfigureAwait(false);
        IndexProvider.Release(Index);
        _queryCooldown.Dispose();
    }

    public override void OnSymbolChanged(string symbol)
    {
        base.OnSymbolChanged(symbol);

        if (!TwoWaySymbolBinding)
            return;

        if (_isChangingSymbol)
            return;

        // When the preset already holds exactly this symbol, the list isn't touched, which avoids
        // a needless collection change.
        if (CurrentPreset.Symbols.Count == 1
            && CurrentPreset.Symbols.Any(x => string.Equals(x, symbol, StringComparison.InvariantCultureIgnoreCase)))
        {
            return;
        }

        // Replacing the list raises CollectionChanged, which runs OnSymbolsChanged and puts the
        // filters in paused mode.
        CurrentPreset.Symbols.Clear();
        CurrentPreset.Symbols.Add(symbol);
    }

    private void ApplyFromNode(IComponentSettings settings)
    {
        var jsonText = settings.ToJson();
        // Blank text, an empty object and a literal null all mean there is nothing to restore.
        if (string.IsNullOrWhiteSpace(jsonText) || jsonText == "{}" || jsonText == "null")
            return;

        NewsFeedJson? dto;
        try
        {
            dto = JsonConvert.DeserializeObject<NewsFeedJson>(jsonText);
        }
        catch
        {
            return;
        }

        if (dto == null)
            return;

        ShowEditor = dto.ShowFilters;
        TwoWaySymbolBinding = dto.TwoWaySymbolBinding;

        if (dto.PreferDirectArticleLinks.HasValue)
            PreferDirectArticleLinks = dto.PreferDirectArticleLinks.Value;

        if (CurrentPreset?.Name != dto.CurrentPreset && !string.IsNullOrEmpty(dto.CurrentPreset))
        {
            var preset = PresetManager.PresetByName(dto.CurrentPreset);
            if (preset != null)
            {
                // The named preset is selected later, at Background priority. It therefore lands
                // after the custom-preset handling below and after the constructor returns, and it
                // wins over the custom preset assigned there.
                Dispatcher.BeginInvoke(new Action(() => CurrentPreset = preset), DispatcherPriority.Background);
            }
        }

        if (dto.Custom != null)
        {
            var currentCustom = PresetManager.Custom;
            var loadedPreset  = PresetViewModel.FromPreset(dto.Custom);

            PresetManager.Custom = loadedPreset;

            // Only a view that still shows the old custom preset is moved to the loaded one; any
            // other selection is kept.
            if (ReferenceEquals(CurrentPreset, currentCustom))
            {
                CurrentPreset = loadedPreset;
            }

            if (ReferenceEquals(SelectedPreset, currentCustom))
            {
                SelectedPreset = loadedPreset;
            }
        }

        // Starts a query for whatever preset is current now; the deferred switch above queues its
        // own query when it runs.
        OnQueryChanged(CurrentPreset?.Query);
    }

    public void SnapshotSettings()
    {
        var dto = new NewsFeedJson
        {
            CurrentPreset            = CurrentPreset?.Name,
            ShowFilters              = ShowEditor,
            PreferDirectArticleLinks = PreferDirectArticleLinks,
            Custom                   = PresetManager.Custom?.Clone().Preset,
            TwoWaySymbolBinding      = TwoWaySymbolBinding
        };

        // Settings are merged only when they are the concrete ComponentSettings type; otherwise
        // nothing is stored.
        if (_settings is ComponentSettings cs)
            cs.MergeJson(JToken.Parse(JsonConvert.SerializeObject(dto)));
    }

    [RelayCommand]
    private void SelectSymbol(string symbol)
    {
        _isChangingSymbol = true;
        try
        {
            // The flag is reset in finally, so an exception in the setter can't leave
            // OnSymbolChanged permanently disabled.
            Symbol = symbol;
        }
        finally
        {
            _isChangingSymbol = false;
        }
    }

    [RelayCommand]
    private void FocusSymbol(string? symbol)
    {
        if (string.IsNullOrWhiteSpace(symbol))
            return;

        // Trimmed and compared case-insensitively, so " aapl" and "AAPL" count as the same symbol
        // and only the first is kept.
        symbol = symbol.Trim();

        var symbols = CurrentPreset?.Symbols;
        if (symbols == null)
            return;

        if (symbols.Any(s => string.Equals(s, symbol, StringComparison.OrdinalIgnoreCase)))
            return;

        symbols.Add(symbol);
    }

    [RelayCommand]
    private void SelectStory(NewsFeedStoryViewModel? story)
    {
        // A story with no body but a source link has nothing to show inline, so it opens in the
        // browser instead.
        if (story != null && !story.HasBody && story.HasSourceLink)
        {
            OpenStoryInBrowser(story);
            return;
        }

        // Clicking the selected story again deselects it.
        SelectedStory = ReferenceEquals(SelectedStory, story) ? null : story;
    }

    [RelayCommand]
    private void OpenStoryInBrowser(NewsFeedStoryViewModel? story)
    {
        if (story == null)
            return;

        // Only absolute http and https links are launched; other schemes are ignored.
        if (!Uri.TryCreate(story.SourceLink, UriKind.Absolute, out var uri))
            return;

        if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            return;

        try
        {
            // UseShellExecute hands the URL to the system's default handler.
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
        }
        catch
        {
            // Best effort only; failing to launch the browser is not fatal.
        }
    }

    [RelayCommand]
    private void EnableFilter(FilterViewModel filter)
    {
        if (filter == null)
            return;

        // An already active filter is left unchanged, which keeps Filters free of duplicates.
        if (Filters.Contains(filter))
            return;

        Filters.Add(filter);
        filter.IsActive = true;

        // The selection is recorded only outside preset loading; enabling a filter neither marks
        // the preset dirty nor re-queries.
        if (_isPresetLoaded)
        {
            CurrentPreset?.SelectFilter(filter.DisplayName);
        }

        UpdateTexts();
    }

    [RelayCommand]
    private void DisableFilter(FilterViewModel filter)
    {
        if (filter == null)
            return;

        // During loading a null query is passed, so the reset filter state isn't written into the
        // preset. Otherwise the reset is saved, and a real change dirties the preset and
        // re-queries.
        var changed = DisableFilterCore(filter, _isPresetLoaded ? CurrentPreset?.Query : null);
        if (_isPresetLoaded)
        {
            CurrentPreset?.UnselectFilter(filter.DisplayName);
        }

        if (changed && CurrentPreset != null)
        {
            CurrentPreset.IsDirty = true;
            OnQueryChanged(CurrentPreset.Query);
        }

        UpdateTexts();
    }

    [RelayCommand]
    private void ClearFilters()
    {
        bool changed = false;

        // Block other changes while clearing filters
        _isPresetLoaded = false;
        // ResetFilters removes items from Filters and resets each one, so the flag is cleared to
        // keep the resulting callbacks from touching the preset; finally always restores it to
        // true.
        try
        {
            changed = ResetFilters(CurrentPreset?.Query);
        }
        finally
        {
            _isPresetLoaded = true;
        }

        if (changed && CurrentPreset != null)
        {
            CurrentPreset.IsDirty = true;
            OnQueryChanged(CurrentPreset.Query);
        }


        CurrentPreset?.ClearSelectedFilters();
        UpdateTexts();
    }

    [RelayCommand]
    public void SelectNextStory(NewsFeedStoryViewModel current)
    {
        // Finds the next row after current that has a non-blank body. For rows A, B (no body), C
        // and current A, the result is C. If current isn't in the list, nothing is selected.
        var toSelect = StoryRows.OfType<NewsFeedStoryViewModel>().SkipWhile(x => !ReferenceEquals(x, current)).Skip(1).FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.Body));
        if (toSelect == null)
            return;

        SelectedStory = toSelect;
    }

    [RelayCommand]
    public void SelectPreviousStory(NewsFeedStoryViewModel current)
    {
        // Finds the nearest earlier row with a body. If current isn't in the list, TakeWhile keeps
        // every row, and the last row with a body is chosen.
        var toSelect = StoryRows.OfType<NewsFeedStoryViewModel>().TakeWhile(x => !ReferenceEquals(x, current)).LastOrDefault(x => !string.IsNullOrWhiteSpace(x.Body));
        if (toSelect == null)
            return;

        SelectedStory = toSelect;
    }

    private int _isLoadingMoreStories;

    [RelayCommand]
    public async Task LoadMoreStories()
    {
        // Atomic flag: a second call while a load is running returns immediately instead of
        // requesting the same page twice.
        if (Interlocked.Exchange(ref _isLoadingMoreStories, 1) == 1)
            return;

        try
        {
            var historicQuery = CreateLoadMoreStoriesQuery();
            if (historicQuery == null)
                return;

            await NewsfeedApi.LoadHistoricalStories(historicQuery, Index).ConfigureAwait(false);
        }
        finally
        {
            // Cleared in finally, so a failed load doesn't block later ones.
            Interlocked.Exchange(ref _isLoadingMoreStories, 0);
        }
    }

    [RelayCommand]
    public void ScrollItemsPageUp()
    {
        ScrollItemsPageUpRequest++;
    }

    [RelayCommand]
    public void ScrollItemsPageDown()
    {
        ScrollItemsPageDownRequest++;
    }

    private IReadOnlyList<GroupedFilters> CreateFilters()
    {
        var groups = NewsFeedUtils.CreateGroupedFilters();

        // Each filter gets the shared enable and disable commands and reports edits through
        // OnFilterChanged.
        foreach (var filter in groups.SelectMany(g => g.Filters))
        {
            filter.EnableCommand = EnableFilterCommand;
            filter.DisableCommand = DisableFilterCommand;
            filter.OnFilterChanged = OnFilterChanged;
        }

        return groups;
    }

    private void SwitchToClone(PresetViewModel preset, PresetViewModel orig)
    {
        // Edits to a read-only preset happen on its clone; until the clone turns dirty it stays
        // current without being added anywhere.
        if (!preset.IsDirty)
            return;

        preset.Name = "New preset";
        SelectedPreset = preset;
        // The first edit turns the clone into the custom preset under a fixed name.
        PresetManager.Custom = preset;
        // Provider entries sharing that name, other than the clone itself, are removed, so only
        // one "New preset" remains listed.
        var cloned = Presets.Where(x => x.Name == preset.Name).Except([preset]).ToList();
        if (cloned.Count > 0)
        {
            foreach (var item in cloned)
            {
                PresetProvider.Remove(item.Preset);
            }
        }

        UpdateCommands();
        // One-shot: once the clone is promoted, IsDirty is no longer watched.
        _cloneDisposable?.Dispose();
    }

    private void OnQueryChanged(NewsFeedPagedQuery? query)
    {
        if (query != null)
        {
            // A null query still goes to the cooldown, so SubscribeToNewsFeed can reset the
            // loading flag.
            IsLoadingResults = true;
        }

        _queryCooldown.Accumulate(query);
    }

    private NewsFeedPagedQuery? CreateLoadMoreStoriesQuery()
    {
        var query = CurrentPreset?.Query;
        if (query == null)
            return null;

        // Nothing more to load once the cache holds every reported result.
        if (ItemsCount >= TotalResults)
            return null;

        // Cloned because CreateSubscriptionQuery can return the preset's own query, and the paging
        // changes below must not leak into it.
        var pagedQuery = CreateSubscriptionQuery(CurrentPreset.Query)?.Clone();
        if (pagedQuery == null)
            return null;

        pagedQuery.Pagination ??= new PaginationFilter { Size = PageSize, Sort = NewsQuerySortType.Desc };
        pagedQuery.Pagination.Size = PageSize;
        // Long division gives the next page. With 60 stories loaded, 60 / 25 = 2, so page 3 is
        // requested.
        pagedQuery.Pagination.Page = (int)(ItemsCount / PageSize + 1);
        return pagedQuery;
    }

    private NewsFeedPagedQuery? CreateSubscriptionQuery(NewsFeedPagedQuery? query)
    {
        if (query == null)
            return null;

        // Focus symbols override the filters by building a symbol-focused query from the preset
        // query.
        if (CurrentPreset?.Symbols.Count > 0)
        {
            return NewsFeedUtils.CreateSymbolFocusedQuery(query, CurrentPreset.Symbols);
        }

        return query;
    }

    private void OnSymbolsChanged()
    {
        OnPropertyChanged(nameof(AreFiltersPaused));
        UpdateTexts();
    }

    private void SubscribeToNewsFeed(NewsFeedPagedQuery? query)
    {
        if (_isDisposing)
        {
            return;
        }

        // The view scrolls to the top on every new query, including a cleared one.
        ScrollToTopRequest++;

        if (query == null)
        {
            IsLoadingResults = false;
            return;
        }

        IsLoadingResults = true;
        // Each subscription first awaits the previous one, so subscribe calls to the API never
        // overlap and run in request order.
        var prevTask = _taskQuery;
        Task? thisTask = null;
        thisTask = Task.Run(async () =>
        {
            // A failed earlier subscribe must not stop this one, so its error is not rethrown here.
            await prevTask.ConfigureAwait(ConfigureAwaitOptions.SuppressThrowing);
            if (_isDisposing)
            {
                return;
            }

            try
            {
                var subscriptionQuery = CreateSubscriptionQuery(query);
                if (subscriptionQuery == null)
                {
                    return;
                }

                await NewsfeedApi.Subscribe(subscriptionQuery, Index, 2).ConfigureAwait(false);
            }
            finally
            {
                // Only the most recent task clears the loading flag; an older one finishing late
                // leaves it set.
                if (!_isDisposing && ReferenceEquals(_taskQuery, thisTask))
                {
                    IsLoadingResults = false;
                }
            }
        });
        _taskQuery = thisTask;
    }

    private NewsFeedStoryViewModel ToViewModel(NewsFeedStory news)
    {
        // Every row gets the same command instances, so its buttons route back to this view model.
        return new NewsFeedStoryViewModel(news, Dispatcher)
        {
            SelectStoryCommand = SelectStoryCommand,
            SelectSymbolCommand = SelectSymbolCommand,
            FocusSymbolCommand = FocusSymbolCommand
        };
    }

    private bool DisableFilterCore(FilterViewModel filter, NewsFeedPagedQuery? query)
    {
        // A filter that wasn't active returns false at once, without resetting it.
        if (!Filters.Remove(filter))
        {
            return false;
        }

        // Do not select filter in preset because this is called while the preset is being changed
        _changingFilters = true;
        try
        {
            filter.IsActive = false;
            filter.Reset();

            // The reset state is saved into the query, and the result is treated as whether the
            // query changed; a null query means nothing is written.
            return query != null && filter.Save(query);
        }
        finally
        {
            _changingFilters = false;
        }
    }

    private bool ResetFilters(NewsFeedPagedQuery? query)
    {
        var changed = false;
        // The list is copied because DisableFilterCore removes items from Filters while it runs.
        // Using |= instead of || makes every filter get disabled.
        foreach (var filter in Filters.ToList())
        {
            changed |= DisableFilterCore(filter, query);
        }

        return changed;
    }

    private void OnFilterChanged(FilterViewModel? filter)
    {
        if (_changingFilters)
            return;

        // Preset is being loaded
        if (!_isPresetLoaded)
            return;

        if (CurrentPreset == null)
            return;

        _changingFilters = true;
        try
        {
            // A null filter marks the preset dirty without saving. A Save that reports no change
            // ends here, without dirtying or re-querying.
            if (filter != null && !filter.Save(CurrentPreset.Query))
            {
                return;
            }

            CurrentPreset.IsDirty = true;
        }
        finally
        {
            _changingFilters = false;
        }

        // Runs after the guard is released, so the summary and the new query reflect the saved
        // change.
        UpdateTexts();
        OnQueryChanged(CurrentPreset.Query);
    }

    private void UpdateTexts()
    {
        RequestSummary.Clear();

        // While the preset has symbols, the summary shows only the paused text and the symbol
        // list, and the filters are ignored.
        if (CurrentPreset?.Symbols.Count > 0)
        {
            RequestSummary.Add(TextPaused);
            RequestSummary.Add(new FormattedText(string.Join(", ", CurrentPreset.Symbols), true));
            return;
        }

        var texts = Filters
            .Select(x => x.ToRequestText().ToList())
            .Where(x => x.Count > 0)
            .ToList();

        var items = new List<FormattedText>([TextFilters]);
        foreach (var filterTextParts in texts)
        {
            // The separator goes before every filter's text except the first. Two filters give
            // "Filters: ", A, ", ", B, while none gives "Filters: ", "None".
            if (items.Count > 1)
                items.Add(TextSeparator);

            items.AddRange(filterTextParts);
        }

        if (items.Count == 1)
        {
            items.Add(TextNone);
        }

        RequestSummary.AddRange(items);
    }

    private void LoadFilters()
    {
        _isPresetLoaded = false;
        try
        {
            var query = CurrentPreset?.Query;
            // Without a query, every filter is deactivated and cleared.
            if (query == null)
            {
                foreach (var filter in Filters)
                {
                    filter.IsActive = false;
                    filter.Reset();
                }

                Filters.Clear();
                return;
            }

            foreach (var filter in FiltersGroups.SelectMany(x => x.Filters))
            {
                // Every known filter, not just the active ones, is loaded from the query. A filter
                // is enabled when the loaded state is active or the preset lists it by name;
                // otherwise it is disabled, which writes nothing because loading passes a null
                // query.
                filter.Load(query);
                if (filter.IsActive || CurrentPreset.IsFilterSelected(filter.DisplayName))
                {
                    EnableFilter(filter);
                }
                else
                {
                    DisableFilter(filter);
                }
            }

            UpdateTexts();
        }
        finally
        {
            // Restored in finally, so a failing filter load doesn't leave preset edits ignored.
            _isPresetLoaded = true;
        }
    }

    partial void OnCurrentPresetChanging(PresetViewModel? value)
    {
        // Cleared before the new value is stored, so filter callbacks raised during the switch are
        // ignored.
        _isPresetLoaded = false;
    }

    partial void OnCurrentPresetChanged(PresetViewModel? value)
    {
        _cloneDisposable?.Dispose();
        _presetDisposables?.Dispose();

        if (value == null)
        {
            // A null preset is replaced by an empty one; the assignment re-enters this handler
            // with that value.
            CurrentPreset = new PresetViewModel("New preset");
            return;
        }

        // Handle read-only presets
        if (value.IsReadOnly)
        {
            // Assigning the editable clone re-enters this handler, which wires it like any other
            // preset. The original is then shown as the selected preset.
            var cloned = value.Clone();
            cloned.IsReadOnly = false;

            CurrentPreset = cloned;
            SelectedPreset = value;

            // Starting with the current value means SwitchToClone runs at once and again on each
            // IsDirty change; it acts only once the clone is dirty.
            _cloneDisposable = cloned.Observe(x => x.IsDirty, startWithCurrentValue: true)
                .Subscribe(_ =>
                {
                    SwitchToClone(cloned, value);
                });
            return;
        }

        // Query changes trigger re-queries, dirty changes refresh the commands, and symbol list
        // changes update the paused state and summary.
        _presetDisposables = new CompositeDisposable(
            value.Observe(x => x.Query)
                .Subscribe(OnQueryChanged),
            value.Observe(x => x.IsDirty, true, false)
                .Subscribe(_ => { UpdateCommands(); }),
            Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(h => value.Symbols.CollectionChanged += h, h => value.Symbols.CollectionChanged -= h)
            .Subscribe(_ => OnSymbolsChanged()));

        using (value.SuspendQueryNotifications())
        {
            LoadFilters();
        }

        // The selected preset, the loaded flag and the paused state are set only after the filters
        // are loaded.
        SelectedPreset = value;
        _isPresetLoaded = true;

        OnSymbolsChanged();
        UpdateCommands();
    }

    internal static string GetIconPath(string name)
    {
        // Builds a pack URI for a PNG resource; the name "x" gives a path ending in
        // NewsFeed/x.png.
        return $"pack://application:,,,/Trader.Common;component/Core/Icons/NewsFeed/{name}.png";
    }
}
