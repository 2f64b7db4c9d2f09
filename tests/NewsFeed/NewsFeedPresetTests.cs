using caltaVan.Json;
using caltaVan.UI.NewsFeed;
using caltaVan.UI.NewsFeed.Extensions;
using caltaVan.UI.NewsFeed.Json;
using caltaVan.UI.NewsFeed.Services;
using caltaVan.UI.NewsFeed.ViewModels;
using DalmeTix.Tests.caltaVan;

namespace DalmeTix.Tests.NewsFeed;

// The news scanner's presets: the user's presets are kept in the user files folder and read back,
// the built-in ones never written; the preset list puts the unsaved custom preset first.
public class NewsFeedPresetTests
{
    [Fact]
    public void UserPresetsAreSavedAndReadBackAndTheListKeepsTheCustomPresetFirst()
    {
        var folder = new TempUserFiles();
        var provider = new PresetProvider(folder, new NewtonSoftJsonSerializer());
        Assert.Equal("Empty", Assert.Single(provider.Presets).Name);   // no file yet: one empty preset
        var builtIn = provider.ReadOnlyPresets[0];

        var chip = NewsFeedUtils.CreateDefaultQuery();
        (chip.Main.Feeds, chip.Story.Channels) = (["BZ_PR"], ["Biotech"]);
        provider.Add(new Preset { Name = "Chip", Query = chip, SelectedFilterNames = ["Price"] });
        provider.Add(new Preset { Name = "Rates", Query = NewsFeedUtils.CreateDefaultQuery() });
        provider.Rename(provider.Presets[1], "Chips");

        var again = new PresetProvider(folder, new NewtonSoftJsonSerializer());
        Assert.Equal(new[] { "Empty", "Chips", "Rates" }, again.Presets.Select(p => p.Name));
        Assert.Equal(new[] { "Price" }, again.Presets[1].SelectedFilterNames);
        Assert.Equal(new[] { "BZ_PR" }, again.Presets[1].Query.Main.Feeds);   // read back as saved, not added to the default query's
        Assert.Equal(new[] { "Biotech" }, again.Presets[1].Query.Story.Channels);

        using var manager = new PresetManager(again) { Custom = NewsFeedUtils.CreateDefaultPreset() };
        again.Add(new Preset { Name = "Energy", Query = NewsFeedUtils.CreateDefaultQuery() });
        Assert.Equal(new[] { "New preset", "Empty", "Chips", "Rates", "Energy" }, manager.Combined.Select(p => p.Name));
        Assert.Same(manager.Combined[4].Preset, again.Presets[3]);
        Assert.True(manager.PresetByName(builtIn.Name)!.IsReadOnly);
        Assert.Contains(builtIn.Name, manager.GetForbiddenNames());
        Assert.DoesNotContain("Chips", manager.GetForbiddenNames(manager.PresetByName("Chips")));

        again.Remove(again.Presets[1]);
        Assert.DoesNotContain(manager.Combined, p => p.Name == "Chips");
    }

    [Fact]
    public void ABuiltInPresetPickedInTheWindowKeepsItsRequireTickerFilter()
    {
        var provider = new PresetProvider(new TempUserFiles(), new NewtonSoftJsonSerializer());
        using var manager = new PresetManager(provider);
        var window = Window(provider, manager, null);

        // The window edits a copy of a picked built-in preset and loads its filters from the copy's query.
        window.CurrentPreset = manager.PresetByName("Small Cap News");

        Assert.True(window.FiltersGroups.SelectMany(g => g.Filters).Single(f => f.DisplayName == "Require Ticker").IsActive);
    }

    // The preset picker opens at the preset the window picked (for a built-in one, the built-in
    // entry rather than the window's copy of it).
    [Fact]
    public void ThePresetPickerIsHandedThePresetTheWindowPicked()
    {
        var picker = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/NewsFeed/Views/NewsFeedView.xaml")
            .Descendants().Single(e => e.Name.LocalName == "PresetSelector");

        Assert.Equal("SelectedPreset", SourceMarkup.BindingPath(picker, "SelectedPreset"));
        Assert.NotNull(typeof(NewsFeedViewModel).GetProperty("SelectedPreset"));
    }

    [Fact]
    public void FocusingSymbolsPausesTheQuoteAndFundamentalFiltersButKeepsFeedsAndText()
    {
        var query = NewsFeedUtils.CreateDefaultQuery();
        query.Quote.Price = new() { Min = 5 };
        query.Fundamental.MarketCap = new() { Max = 1_000_000 };
        query.Story.SingleSymbolOnly = true;
        query.Story.TextSearch = "merger";

        var focused = NewsFeedUtils.CreateSymbolFocusedQuery(query, ["NVDA", "AMD"]);

        Assert.Equal((null, null, false, "merger"), (focused.Quote.Price, focused.Fundamental.MarketCap, focused.Story.SingleSymbolOnly, focused.Story.TextSearch));
        Assert.Equal(new[] { "NVDA", "AMD" }, focused.Main.Symbols);
        Assert.Equal(query.Main.Feeds, focused.Main.Feeds);
        Assert.Equal((5m, true), (query.Quote.Price.Min, query.Story.SingleSymbolOnly));   // the preset's own query is untouched
        Assert.Empty(query.Main.Symbols);
    }

    // The filter summary shows a price or percent range with its decimals, also for a bound under
    // 1,000: 0.5 to 2.5 reads "0.5 to 2.5".
    [Fact]
    public void TheFilterSummaryShowsPriceAndPercentBoundsWithTheirDecimals()
    {
        var provider = new PresetProvider(new TempUserFiles(), new NewtonSoftJsonSerializer());
        var window = Window(provider, new PresetManager(provider), null);
        var preset = new Preset { Name = "Cheap", Query = NewsFeedUtils.CreateDefaultQuery() };
        preset.Query.Quote.Price = new() { Min = 0.5m, Max = 2.5m };
        preset.Query.Quote.ChangePct = new() { Min = -1.25m };

        window.CurrentPreset = global::caltaVan.UI.NewsFeed.ViewModels.PresetViewModel.FromPreset(preset);

        Assert.Equal("Filters: Change % > -1.25, Price 0.5 to 2.5", string.Concat(window.RequestSummary.Select(t => t.Text)));
    }

    // A story's symbols show in the symbol list presenter, which offers the story's select and focus
    // commands for its first symbol (beside it) and for the rest (in its "+n" popup), and shows the
    // quote popup of the first hovered, as the news hover switch says; a symbol focused goes on the
    // window's preset, whose filters pause while its news is asked for.
    [Fact]
    public void AStorysSymbolCanBeFocusedAndHovered()
    {
        var presenter = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/NewsFeed/Views/NewsFeedView.xaml")
            .Descendants().Single(e => e.Name.LocalName == "SymbolListPresenter");
        Assert.All(new[] { "Symbols", "SelectSymbolCommand", "FocusSymbolCommand" },
            name => Assert.NotNull(typeof(NewsFeedStoryViewModel).GetProperty(SourceMarkup.BindingPath(presenter, name)!)));
        var template = SourceMarkup.Read("012_caltaVan/src/caltaVan/Themes/Generic.xaml").Descendants()
            .Single(e => e.Name.LocalName == "ControlTemplate" && e.Attribute("TargetType")?.Value == "{x:Type controls:SymbolListPresenter}");
        Assert.Contains(template.Descendants(), e => e.Attribute("Command")?.Value == "{TemplateBinding FocusSymbolCommand}");
        var hover = template.Descendants().Single(e => e.Name.LocalName == "SymbolHoverBehavior");
        Assert.Equal(("FirstSymbol", "SymbolHoverSourceWindow", "News"),
            (SourceMarkup.BindingPath(hover, "Symbol"), SourceMarkup.BindingPath(hover, "SymbolHoverSource"), presenter.Attribute("SymbolHoverSourceWindow")?.Value));
        Assert.Contains(SourceMarkup.Read("012_caltaVan/src/caltaVan/Themes/Controls/SymbolListPresenter.xaml").Descendants(),
            e => SourceMarkup.BindingPath(e, "Command") == "DataContext.FocusSymbolCommand");

        var provider = new PresetProvider(new TempUserFiles(), new NewtonSoftJsonSerializer());
        var window = Window(provider, new PresetManager(provider), null);
        window.CurrentPreset = NewsFeedUtils.CreateDefaultPreset();

        window.FocusSymbolCommand.Execute("NVDA");

        Assert.Equal(new[] { "NVDA" }, window.CurrentPreset.Query.Main.Symbols);
        Assert.Equal(new[] { "Filters paused while viewing ", "NVDA" }, window.RequestSummary.Select(t => t.Text));
    }

    private sealed class ImportDialog(string path, string name) : global::caltaVan.UI.Scanner.Service.IDialogService
    {
        public Task<string> ShowNamingDialog(string currentName, string title = "Rename", string okButtonText = "OK", HashSet<string> forbiddenNames = null, bool forbiddenNamesIgnoresCasing = true) => Task.FromResult(name);
        public string ShowExportPresetDialog(string presetName) => null;
        public string ShowImportPresetDialog() => path;
    }

    // The window's view model takes WPF's Dispatcher, so it is made without its constructor and
    // given what ImportPreset and the preset change use.
    private static NewsFeedViewModel Window(PresetProvider provider, PresetManager manager, string importFile, string name = "")
    {
        var window = LinkGroupTests.Uninitialized<NewsFeedViewModel>();
        foreach (var (field, value) in new (string, object)[] {
            ("<PresetProvider>k__BackingField", provider), ("<PresetManager>k__BackingField", manager), ("<Presets>k__BackingField", manager.Combined),
            ("<DialogService>k__BackingField", new ImportDialog(importFile, name)), ("<JsonSerializer>k__BackingField", new NewtonSoftJsonSerializer()),
            ("<FiltersGroups>k__BackingField", NewsFeedUtils.CreateGroupedFilters()), ("<Filters>k__BackingField", new System.Collections.ObjectModel.ObservableCollection<FilterViewModel>()),
            ("<RequestSummary>k__BackingField", new System.Collections.ObjectModel.ObservableCollection<global::caltaVan.UI.Scanner.Records.FormattedText>()),
            ("_notifyCanExecuteChangedActions", new List<Action>()),
            ("_settings", new global::caltaVan.Core.Settings.ComponentSettingsProvider().General),
            ("_queryCooldown", new global::RalvoLio.Models.Threading.EventCooldown<global::RalvoLio.Models.News.NewsFeed.NewsFeedPagedQuery?>(TimeSpan.FromHours(1), _ => { })) })
            typeof(NewsFeedViewModel).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.SetValue(window, value);
        return window;
    }

    private sealed class FailingOnceNewsfeed : global::RalvoLio.DataClient.Newsfeed.INewsfeedApi
    {
        public int Calls;
        public IObservable<bool> NewsfeedConnectionState => System.Reactive.Linq.Observable.Never<bool>();
        public DynamicData.IObservableCache<global::RalvoLio.Models.News.NewsFeed.NewsFeedStory, long> Stories(int index) => null!;
        public IObservable<long> ObserveTotalCount(int index) => System.Reactive.Linq.Observable.Never<long>();
        public Task Subscribe(global::RalvoLio.Models.News.NewsFeed.NewsFeedPagedQuery query, int index, int attempts) =>
            ++Calls == 1 ? Task.FromException(new HttpRequestException("network down")) : Task.Delay(100);
        public Task UnSubscribe(int index) => Task.CompletedTask;
        public Task LoadHistoricalStories(global::RalvoLio.Models.News.NewsFeed.NewsFeedPagedQuery query, int index) => Task.CompletedTask;
    }

    // A query subscribe that fails (a network error) does not stop the window's later queries: the
    // next one is subscribed and its spinner goes off. (The 800 ms cooldown's call is made directly.)
    [Fact]
    public async Task AQueryIsSubscribedAfterOneThatFailed()
    {
        var provider = new PresetProvider(new TempUserFiles(), new NewtonSoftJsonSerializer());
        var window = Window(provider, new PresetManager(provider), null);
        var api = new FailingOnceNewsfeed();
        const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        typeof(NewsFeedViewModel).GetField("<NewsfeedApi>k__BackingField", Private)!.SetValue(window, api);
        typeof(NewsFeedViewModel).GetField("_taskQuery", Private)!.SetValue(window, Task.CompletedTask);
        var subscribe = typeof(NewsFeedViewModel).GetMethod("SubscribeToNewsFeed", Private)!;

        subscribe.Invoke(window, [NewsFeedUtils.CreateDefaultQuery()]);
        subscribe.Invoke(window, [NewsFeedUtils.CreateDefaultQuery()]);
        await ((Task)typeof(NewsFeedViewModel).GetField("_taskQuery", Private)!.GetValue(window)!).ContinueWith(_ => { });

        Assert.Equal((2, false), (api.Calls, window.IsLoadingResults));
    }

    // The window's unsaved custom preset (here a built-in one with a symbol focused) is kept with the
    // window as it was left, not as the built-in it was copied from. (The restore, ApplyFromNode,
    // touches WPF's Dispatcher; its FromPreset of the saved custom preset is driven here.)
    [Fact]
    public void AnUnsavedCustomPresetIsKeptWithTheWindowAsItWasLeft()
    {
        var provider = new PresetProvider(new TempUserFiles(), new NewtonSoftJsonSerializer());
        var window = Window(provider, new PresetManager(provider), null);
        window.CurrentPreset = window.PresetManager.PresetByName("Small Cap News");
        // The preset selector's buttons, as the window's constructor lists them for UpdateCommands.
        typeof(NewsFeedViewModel).GetMethod("CreateActions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.Invoke(window, null);
        bool? deleteShown = null;
        window.DeletePresetCommand.CanExecuteChanged += (_, _) => deleteShown = window.DeletePresetCommand.CanExecute(null);
        window.FocusSymbolCommand.Execute("NVDA");
        // The edited copy is the custom preset now, which Delete drops: its button is told it is on.
        Assert.True(deleteShown);

        window.SnapshotSettings();

        var settings = (global::caltaVan.Core.Settings.IComponentSettings)typeof(NewsFeedViewModel).GetField("_settings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.GetValue(window)!;
        var custom = PresetViewModel.FromPreset(Newtonsoft.Json.JsonConvert.DeserializeObject<NewsFeedJson>(settings.ToJson())!.Custom);
        Assert.Equal(("New preset", false, "NVDA"), (custom.Name, custom.IsReadOnly, string.Join(",", custom.Symbols)));
    }

    // An imported preset becomes the window's preset as the list holds it, so it can be renamed and
    // deleted at once; a rename keeps the filters edited since the last save.
    [Fact]
    public async Task AnImportedPresetCanBeRenamedAndDeletedAtOnce()
    {
        var file = Path.Combine(new TempUserFiles().AppUserFilesLocation.FullName, "Chip.json");
        File.WriteAllText(file, new NewtonSoftJsonSerializer().ToJson(new Preset { Name = "Chip", Query = NewsFeedUtils.CreateDefaultQuery() }));
        var provider = new PresetProvider(new TempUserFiles(), new NewtonSoftJsonSerializer());
        var window = Window(provider, new PresetManager(provider), file, "Chips");

        await window.ImportPresetCommand.ExecuteAsync(null);

        Assert.Equal("Chip", window.CurrentPreset!.Name);
        Assert.True(window.RenamePresetCommand.CanExecute(null));
        Assert.True(window.DeletePresetCommand.CanExecute(null));

        window.CurrentPreset.Symbols.Add("NVDA");
        await window.RenamePresetCommand.ExecuteAsync(null);
        Assert.Equal(("Chips", "NVDA", true), (window.CurrentPreset.Name, string.Join(",", window.CurrentPreset.Query.Main.Symbols), window.CurrentPreset.IsDirty));
    }

    // A preset file that is not a preset's JSON is not imported, and the window keeps its preset.
    [Fact]
    public async Task AMalformedPresetFileIsNotImported()
    {
        var file = Path.Combine(new TempUserFiles().AppUserFilesLocation.FullName, "Chip.json");
        File.WriteAllText(file, "{ \"Name\": ");
        var provider = new PresetProvider(new TempUserFiles(), new NewtonSoftJsonSerializer());
        var window = Window(provider, new PresetManager(provider), file);
        var presets = provider.Presets.Count;

        await window.ImportPresetCommand.ExecuteAsync(null);

        Assert.Null(window.CurrentPreset);
        Assert.Equal(presets, provider.Presets.Count);
    }

    // A search text typed into the window's box is an edit of the preset, which Save writes to
    // the user's preset file.
    [Fact]
    public async Task ASearchTextTypedIsSavedWithThePreset()
    {
        var folder = new TempUserFiles();
        var provider = new PresetProvider(folder, new NewtonSoftJsonSerializer());
        provider.Add(new Preset { Name = "Chip", Query = NewsFeedUtils.CreateDefaultQuery() });
        var window = Window(provider, new PresetManager(provider), null);
        window.CurrentPreset = window.PresetManager.PresetByName("Chip");

        window.CurrentPreset!.TextSearch = "merger";
        await window.SavePresetCommand.ExecuteAsync(null);

        Assert.Equal("merger", new PresetProvider(folder, new NewtonSoftJsonSerializer()).Presets.Single(p => p.Name == "Chip").Query.Story.TextSearch);
    }
}
