/*
 * Keeps an editable news-feed query in step with a saved Json.Preset baseline. Edits to the Feeds,
 * Symbols and Channels collections and to the Story flags are written into Query, raise a Query
 * change and set IsDirty. Save stores a clone of the working state in Preset, and Undo reloads
 * from that clone. A _isLoading flag mutes these write-backs while the collections are refilled,
 * so half-filled lists never overwrite the query being loaded.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using BaseUtils.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.NewsFeed.Extensions;
using RalvoLio.Models.News.NewsFeed;

namespace caltaVan.UI.NewsFeed.ViewModels;

public class PresetViewModel : ObservableObject
{
    public const string DefaultName = "New preset";
	private string _name = null!;
	private bool _isDirty;
	private bool _isLoading;
	private int _queryNotificationSuspendCount;
	private bool _requireTicker;
	private bool _singleSymbolOnly;
	private string _textSearch = null!;
	private NewsFeedPagedQuery _query = null!;

	public string Name
	{
		get => _name;
		set => SetProperty(ref _name, value, nameof(Name));
	}

	public bool IsDirty
	{
		get => _isDirty;
		set => SetProperty(ref _isDirty, value);
	}

	public ObservableCollection<string> Feeds { get; } = [];
	public ObservableCollection<string> Symbols { get; } = [];
	public ObservableCollection<string> Channels { get; } = [];
    public ObservableCollection<string> SelectedFilterNames { get; } = [];
    public Json.Preset Preset { get; private set; } = new();

    public PresetViewModel(string name)
    {
        Name = name;
        Preset.Name = name;
        Feeds.CollectionChanged += OnFeedsCollectionChanged;
        Symbols.CollectionChanged += OnSymbolsCollectionChanged;
        Channels.CollectionChanged += OnChannelsCollectionChanged;

        // While _isLoading is set, the collection handlers ignore any changes the default-feed and
        // default-channel steps make to Feeds or Channels. Save then records the result as the
        // clean baseline.
        _isLoading = true;
        try
        {
            Query = Preset.Query.Clone();
            NewsFeedUtils.ApplyDefaultFeeds(Query, Feeds);
            NewsFeedUtils.ApplyDefaultChannels(Query, Channels);
            Save();
        }
        finally
        {
            _isLoading = false;
        }
    }

    private void OnFeedsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_isLoading)
            return;

        // Main may be null on a loaded query, so it is created on the first edit. The list is
        // copied, so Query never shares the observable collection.
        Query.Main ??= new();
        Query.Main.Feeds = Feeds.ToList();
        NotifyQueryChanged();
        IsDirty = true;
    }

    private void OnSymbolsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_isLoading)
            return;

        Query.Main ??= new();
        Query.Main.Symbols = Symbols.ToList();
        NotifyQueryChanged();
        IsDirty = true;
    }

    private void OnChannelsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_isLoading)
            return;

        Query.Story ??= new();
        Query.Story.Channels = Channels.ToList();
        NotifyQueryChanged();
        IsDirty = true;
    }

    /// <summary>
    /// Dispose the returned object to end the suspension. For example, two nested calls raise the
    /// count to 2. Disposing the inner one leaves 1 and raises nothing; disposing the outer one
    /// reaches 0 and raises a single Query change for every edit made in between.
    /// </summary>
    public IDisposable SuspendQueryNotifications()
    {
        _queryNotificationSuspendCount++;
        return new QueryNotificationResume(this);
    }

    private void NotifyQueryChanged()
    {
        if (_queryNotificationSuspendCount > 0)
            return;

        OnPropertyChanged(nameof(Query));
    }

    private sealed class QueryNotificationResume(PresetViewModel owner) : IDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            owner._queryNotificationSuspendCount--;
            if (owner._queryNotificationSuspendCount == 0)
                owner.OnPropertyChanged(nameof(Query));
        }
    }

    /// <summary>
    /// Builds a fresh query from the current collections and flags. For example, if UtcNow is the
    /// 10th at 15:00, DateCreated.Min is the 3rd at 00:00 with zero offset. Preset.Query receives
    /// the same instance rather than a clone.
    /// </summary>
    private void CreateQuery()
    {
        var date = DateTime.UtcNow;
        Query = new NewsFeedPagedQuery
        {
            DateCreated = new RangeFilter<DateTimeOffset>
            {
                Min = new DateTimeOffset(date.AddDays(-7).Date),
                Max = null
            },
            Fundamental = new NewsFeedFundamentalFilter
            {
                Sector = null,
                Industry = null,
                Domicile = null,
                SharesFloat = null,
                SharesOutstanding = null,
                FloatPercentage = null,
                MarketCap = null,
                ShortInterest = null,
                ShortInterestRatio = null,
                AverageDailyVolume30 = null
            },
            Main = new NewsFeedMainFilter
            {
                Feeds = Feeds.ToList(),
                Symbols = Symbols.ToList()
            },
            Options = new NewsFeedPagedOptionsFilter
            {
                IncludeArchived = true,
                IncludeBody = true
            },
            Pagination = new PaginationFilter
            {
                Page = 1,
                Size = 25,
                Sort = NewsQuerySortType.CreatedDesc
            },
            Quote = new NewsFeedQuoteFilter
            {
                ChangeAbs = null,
                ChangePct = null,
                Price = null,
                Volume = null
            },
            Story = new NewsFeedStoryFilter
            {
                Channels = Channels.ToList(),
                SingleSymbolOnly = SingleSymbolOnly,
                TextSearch = TextSearch,
                AtLeastOneSymbol = RequireTicker,
            }
        };
        Preset.Query = Query;
    }

    [Newtonsoft.Json.JsonIgnore]
    public NewsFeedPagedQuery Query
    {
        get => _query;
        private set => SetProperty(ref _query, value);
    }

    /// <summary>
    /// Like SingleSymbolOnly and TextSearch, this setter writes into Query.
    /// </summary>
    public bool RequireTicker
    {
        get => _requireTicker;
        set
        {
            // SetProperty returns false for an unchanged value, so setting the same value again
            // neither touches Query nor marks the preset dirty.
            if (!SetProperty(ref _requireTicker, value))
                return;

            // During Load only the backing field changes, because Load assigns the incoming query
            // afterwards and that query already carries this value.
            if (_isLoading)
                return;

            Query.Story ??= new NewsFeedStoryFilter();
            Query.Story.AtLeastOneSymbol = value;
            NotifyQueryChanged();
            IsDirty = true;
        }
    }

    public bool SingleSymbolOnly
    {
        get => _singleSymbolOnly;
        set
        {
            if (!SetProperty(ref _singleSymbolOnly, value))
                return;

            if (_isLoading)
                return;

            Query.Story ??= new NewsFeedStoryFilter();
            Query.Story.SingleSymbolOnly = value;
            NotifyQueryChanged();
            IsDirty = true;
        }
    }

    public string TextSearch
    {
        get => _textSearch;
        set
        {
            if (!SetProperty(ref _textSearch, value))
                return;

            if (_isLoading)
                return;

            Query.Story ??= new NewsFeedStoryFilter();
            Query.Story.TextSearch = value;
            NotifyQueryChanged();
            IsDirty = true;
        }
    }

	public bool IsReadOnly { get; set; }

    /// <summary>
    /// Loads a clone of the preset's query without saving, then adopts the preset itself as the
    /// baseline for Undo and Save. IsDirty is left as it was.
    /// </summary>
    public void Load(Json.Preset preset, bool ignoreSave = false)
    {
        Name = preset.Name;
        IsReadOnly = preset.IsReadOnly;
        LoadSelectedFilterNames(preset.SelectedFilterNames);
        Load(preset.Query.Clone(), ignoreSave: true);
        Preset = preset;
    }

    public void Load(NewsFeedPagedQuery? query, bool ignoreSave = false)
    {
        if (query is null)
            return;

        _isLoading = true;
        try
        {
            // Clearing and then adding fires several collection events, and _isLoading stops them
            // from writing partial lists into Query. Missing Main or Story sections load as empty
            // lists, false, or an empty string.
            Feeds.Clear();
            Feeds.AddRange(query.Main?.Feeds ?? []);
            Symbols.Clear();
            Symbols.AddRange(query.Main?.Symbols ?? []);
            Channels.Clear();
            Channels.AddRange(query.Story?.Channels ?? []);
            SingleSymbolOnly = query.Story?.SingleSymbolOnly ?? false;
            TextSearch = query.Story?.TextSearch ?? string.Empty;
            RequireTicker = query.Story?.AtLeastOneSymbol ?? false;

            // The object is kept as given, not cloned, so callers pass a clone when the source
            // must stay unchanged.
            Query = query;
            if (!ignoreSave)
                Save();
        }
        finally
        {
            // Reset in finally so that an exception during loading or saving cannot leave later
            // edits muted.
            _isLoading = false;
        }
    }

    public void Undo()
    {
        Name = Preset.Name;
        IsReadOnly = Preset.IsReadOnly;
        LoadSelectedFilterNames(Preset.SelectedFilterNames);
        Load(Preset.Query.Clone(), ignoreSave: true);
        IsDirty = false;
    }

    public void Save()
    {
        Preset.Name = Name;
        Preset.IsReadOnly = IsReadOnly;
        // Cloned so the baseline stays fixed while Query keeps being edited. Duplicates are
        // dropped only from the saved list, not from SelectedFilterNames.
        Preset.Query = Query.Clone();
        Preset.SelectedFilterNames = SelectedFilterNames
            .Distinct(StringComparer.Ordinal)
            .ToList();
        IsDirty = false;
    }

    public bool IsFilterSelected(string filterName)
    {
        return SelectedFilterNames.Contains(filterName, StringComparer.Ordinal);
    }

    public bool SelectFilter(string filterName)
    {
        // Returns true only when a name is actually added. Blank names and names already present
        // under an ordinal comparison are refused, and IsDirty stays unchanged.
        if (string.IsNullOrWhiteSpace(filterName))
            return false;

        if (IsFilterSelected(filterName))
            return false;

        SelectedFilterNames.Add(filterName);
        IsDirty = true;
        return true;
    }

    public bool UnselectFilter(string filterName)
    {
        // Removes the first ordinal match. If nothing matches, it returns false and IsDirty is not
        // touched.
        var match = SelectedFilterNames.FirstOrDefault(x => string.Equals(x, filterName, StringComparison.Ordinal));
        if (match is null)
            return false;

        SelectedFilterNames.Remove(match);
        IsDirty = true;
        return true;
    }

    public bool ClearSelectedFilters()
    {
        if (SelectedFilterNames.Count == 0)
            return false;

        SelectedFilterNames.Clear();
        IsDirty = true;
        return true;
    }

    private void LoadSelectedFilterNames(IEnumerable<string>? filterNames)
    {
        SelectedFilterNames.Clear();
        if (filterNames is null)
            return;

        // Blank entries are dropped and duplicates are removed in first-seen order, so ["a", " ",
        // "a", "b"] becomes ["a", "b"]. This does not set IsDirty.
        foreach (var filterName in filterNames
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .Distinct(StringComparer.Ordinal))
        {
            SelectedFilterNames.Add(filterName);
        }
    }

	public static PresetViewModel FromPreset(Json.Preset preset)
	{
		// The constructor saves a default baseline first. The initializer then swaps in the given
		// preset, so the Save inside Load writes back into the caller's object: its name, its
		// read-only flag, a clone of its query and its de-duplicated filter names.
		var q = new PresetViewModel(preset.Name)
		{
            Preset = preset,
			IsReadOnly = preset.IsReadOnly
        };
		q.LoadSelectedFilterNames(preset.SelectedFilterNames);
		q.Load(preset.Query);
        // Loading has already ended at this point, so if ApplyDefaultFeeds changes Feeds, the
        // collection handler copies the change into Query.Main.Feeds and sets IsDirty.
        if (NewsFeedUtils.EnsureFeedsOnQuery(q.Query))
            NewsFeedUtils.ApplyDefaultFeeds(q.Query, q.Feeds);
		return q;
	}
}
