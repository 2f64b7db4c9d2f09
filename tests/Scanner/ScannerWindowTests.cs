/*
 * Builds ScannerViewModel with its real preset provider over a temporary user folder. Depending on
 * the test, the request provider either never answers or is the data client's own, polling a
 * LocalHttpServer. NamingAnswers stands in for the naming dialog, Window builds a view model over
 * a folder, and Filter finds a min/max filter by the label it shows. The class is in the
 * ConnectTestSettings collection, so xUnit does not run it in parallel with other tests that
 * change those shared settings.
 */
#pragma warning disable CS0618 // the scanner's request records are marked obsolete in favour of the Models ones
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using caltaVan.Core;
using caltaVan.Json;
using caltaVan.UI.Scanner;
using caltaVan.UI.Scanner.Extensions;
using caltaVan.UI.Scanner.Filters;
using caltaVan.UI.Scanner.Service;
using caltaVan.UI.Scanner.ViewModels;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Scanner.Requests;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.Scanner;

// The scanner window's view model (no window shown): a picked preset runs through the data
// client's scanner requests against a scanner server of the test's own, an edited filter changes
// the request, and a scan saved under a name, renamed or deleted is read back from the user's file.
[Collection(nameof(ConnectTestSettings))]
public class ScannerWindowTests
{
    // The naming dialog, answering the names the test queues and keeping the names it was told to refuse.
    private sealed class NamingAnswers(params string[] names) : IDialogService
    {
        private readonly Queue<string> _names = new(names);
        public HashSet<string> Refused { get; private set; } = [];
        public string Title { get; private set; }

        /// <summary>
        /// Keeps only the last call's forbidden names and title for the test to check, and answers
        /// with the next queued name; a dialog shown beyond the queued names makes Dequeue throw.
        /// </summary>
        public Task<string> ShowNamingDialog(string currentName, string title = "Rename", string okButtonText = "OK", HashSet<string> forbiddenNames = null, bool forbiddenNamesIgnoresCasing = true)
        {
            (Refused, Title) = (forbiddenNames, title);
            return Task.FromResult(_names.Dequeue());
        }

        public string ShowExportPresetDialog(string presetName) => null;
        public string ShowImportPresetDialog() => null;
    }

    /// <summary>
    /// Every scanner request gets Observable.Never, so no results arrive and these tests see only
    /// the presets, the filters and the request they build; dialogs stays null for tests that show
    /// no dialog.
    /// </summary>
    private static ScannerViewModel Window(TempUserFiles folder, IDialogService dialogs = null) => new(
        new ScannerPresetProvider(folder, new NewtonSoftJsonSerializer()),
        Fake<IScannerRequestProvider>.Of((_, _) => Observable.Never<global::RalvoLio.Models.Scanner.Results.ScannerResultsDto>()),
        dialogs, new ImmediateUi());

    /// <summary>
    /// Single throws unless exactly one min/max filter across all filter groups carries that label.
    /// </summary>
    private static MinMaxFilterViewModel Filter(ScannerViewModel window, string name) =>
        window.Request.FiltersGroups.SelectMany(g => g.Filters).OfType<MinMaxFilterViewModel>().Single(f => f.DisplayName == name);

    [Fact]
    public async Task A_picked_preset_runs_on_the_scanner_server_and_its_results_fill_and_update_the_window()
    {
        var requests = new List<string>();
        using var server = new LocalHttpServer((request, body) =>
        {
            // The handler may run on the server's threads while the test reads the list, so adding
            // is locked; every body is kept for the checks below.
            lock (requests) requests.Add(body);
            // The first search gets one answer and every later poll gets the other, so a change in
            // the window shows that the poll repeated.
            return request.Url!.AbsolutePath != "/search" ? (404, "")
                : requests.Count == 1 ? (200, """{"TotalResults":340,"ReturnedResults":2,"Results":[{"Symbol":"NVDA"},{"Symbol":"TSLA"}]}""")
                : (200, """{"TotalResults":341,"ReturnedResults":2,"Results":[{"Symbol":"AAPL"},{"Symbol":"NVDA"}]}""");
        });
        // Set changes the shared connect settings the data client reads, here the scanner service
        // URL.
        ConnectTestSettings.Set("ScannerServiceUrl", server.Url);
        using var services = ConnectTestSettings.DataClientServices(s => s.ConfigureScanner()
            .AddSingleton<IEnvironmentProvider>(new TempUserFiles())
            .AddSingleton<IJsonSerializer, NewtonSoftJsonSerializer>()
            .AddSingleton<IUIThreadScheduler>(new ImmediateUi()));
        var manager = services.GetRequiredService<SubscriptionManager>();
        // Port 0 lets the system pick a free port for the quotes listener.
        var quotes = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            // The scanner polls only while the quotes connection is up.
            using var quotesServer = await LogOn(manager, quotes);

            using var window = services.GetRequiredService<ScannerViewModel>();
            // Opening the window sends nothing until a preset is picked.
            Assert.Empty(requests);
            window.Request.CurrentPreset = window.Request.PresetsManager.ReadOnlyPresets.Single(p => p.Name == "Most Active");

            await Until(() => window.Results.Select(r => r.Symbol).SequenceEqual(["NVDA", "TSLA"]));
            // MatchResult pairs the returned count with the total: 2 of 340 here.
            Assert.Equal(new MatchResult(2, 340), window.Request.MatchResult);
            var sent = Newtonsoft.Json.JsonConvert.DeserializeObject<ScannerSearch>(requests[0])!;
            // The sent body is read back as a ScannerSearch: the preset's volume filter and sort,
            // the default limit of 25 and page 0, asking for the Symbol field only.
            Assert.Equal("Filters: [volume >= 1], OrderBy: volume Desc, Limit: 25, Page: 0", sent.ToString());
            Assert.Equal(["Symbol"], sent.IncludedFields);

            // The next poll's answer replaces the rows, and the total moves to 341.
            await Until(() => window.Results.Select(r => r.Symbol).SequenceEqual(["AAPL", "NVDA"]));
            Assert.Equal(341, window.Request.MatchResult.Total);
        }
        finally
        {
            // Runs even when an assertion fails, so the quotes connection and listener do not
            // outlive the test.
            manager.StandardQuotes?.Disconnect();
            quotes.Stop();
        }
    }

    [Fact]
    public void An_edited_filter_changes_the_request_of_a_custom_copy_and_leaves_the_built_in_preset_and_clearing_empties_it()
    {
        using var window = Window(new TempUserFiles());
        var builtIn = window.Request.PresetsManager.ReadOnlyPresets.Single(p => p.Name == "% Change Up");
        // Picking the built-in preset switches on its own filter.
        window.Request.CurrentPreset = builtIn;
        Assert.True(Filter(window, "Change %").IsActive);

        var price = Filter(window, "Price");
        // Switches Price on through its command, as the checkbox does.
        price.ToggleCommand.Execute(true);
        // A filter switched on without values adds nothing to the summary.
        Assert.Equal("Filters: Change % > 0", string.Concat(window.Request.RequestTexts.Select(t => t.Text)));
        price.Minimum = 5;
        price.Maximum = 20;

        ScannerSearch search = window.Request.CurrentScannerRequest;
        // The request keeps the preset's filter first, then the new minimum and maximum as
        // separate conditions; the summary shows "Change % > 0" while the request sends changePct
        // >= 0.
        Assert.Equal("Filters: [changePct >= 0, price >= 5, price <= 20], OrderBy: changePct Desc, Limit: 25, Page: 0", search.ToString());
        Assert.Equal("Filters: Change % > 0, Price 5 to 20", string.Concat(window.Request.RequestTexts.Select(t => t.Text)));
        // Editing a built-in preset makes a copy under the same name, editable and dirty, which
        // becomes the manager's Custom preset, while the built-in one keeps its single filter.
        Assert.Equal(("% Change Up", false, true), (window.Request.CurrentPreset!.Name, window.Request.CurrentPreset.IsReadOnly, window.Request.CurrentPreset.IsDirty));
        Assert.Same(window.Request.PresetsManager.Custom, window.Request.CurrentPreset);
        Assert.Single(builtIn.Request.Filters);

        // Clear Filters on the custom copy empties its request and the summary.
        window.Request.ClearFiltersCommand.Execute(null);
        Assert.Empty(window.Request.CurrentScannerRequest.Filters);
        Assert.Equal("Filters: None", string.Concat(window.Request.RequestTexts.Select(t => t.Text)));

        // Another preset brings its own filters only.
        window.Request.CurrentPreset = window.Request.PresetsManager.ReadOnlyPresets.Single(p => p.Name == "Most Active");
        // FieldName is itself a type holding a FieldName string, hence the double name.
        Assert.Equal(["volume"], window.Request.CurrentScannerRequest.Filters.Select(f => f.FieldName.FieldName));
        // Filters the new preset does not use are switched off and their values cleared.
        Assert.False(price.IsActive);
        Assert.Null(price.Minimum);
    }

    [Fact]
    public async Task A_scan_saved_under_a_name_the_dialog_accepts_is_read_back_and_an_empty_name_saves_nothing()
    {
        var folder = new TempUserFiles();
        // The first save is answered with an empty name and the second with a real one.
        var dialogs = new NamingAnswers("", "Cheap movers");
        using var window = Window(folder, dialogs);
        window.Request.CurrentPreset = window.Request.PresetsManager.ReadOnlyPresets.Single(p => p.Name == "Most Active");
        Filter(window, "Price").ToggleCommand.Execute(true);
        Filter(window, "Price").Maximum = 5;

        await window.Request.PresetSelector.SaveAsCommand.ExecuteAsync(null);
        // An empty name from the dialog cancels the save: no preset is added and no presets file
        // is written.
        Assert.Empty(window.PresetProvider.Presets);
        Assert.False(File.Exists(Path.Combine(folder.AppUserFilesLocation.FullName, "Scanner.Presets.json")));
        // The dialog refuses blank names and those of the listed presets, in any case, also under a
        // Turkish culture (where "I" is not the upper case of "i"), as its callers compare names.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("tr-TR");
        try
        {
            // A name of blanks only is refused, and "most ACTIVE" is refused because "Most Active"
            // is among the names the dialog was given.
            Assert.False(new NamingDialogViewModel { ForbiddenNames = dialogs.Refused, Name = "  " }.IsNameAccepted);
            Assert.False(new NamingDialogViewModel { ForbiddenNames = dialogs.Refused, Name = "most ACTIVE" }.IsNameAccepted);
        }
        finally
        {
            // The culture is restored in finally because CurrentCulture stays set on the thread
            // and would change later formatting and comparisons.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }

        await window.Request.PresetSelector.SaveAsCommand.ExecuteAsync(null);
        // The saved scan becomes the current preset under its new name.
        Assert.Equal("Cheap movers", window.Request.CurrentPreset!.Name);

        // A fresh provider reads the file, so this checks what was written rather than what the
        // first provider holds in memory.
        var saved = Assert.Single(new ScannerPresetProvider(folder, new NewtonSoftJsonSerializer()).Presets);
        Assert.Equal(("Cheap movers", false, false), (saved.Name, saved.IsReadOnly, saved.IsDirty));
        // The file keeps both the preset's volume filter and the added price maximum.
        Assert.Equal("Filters: [volume >= 1, price <= 5], OrderBy: volume Desc, Limit: 25, Page: 0", saved.Request.ToString());
        Assert.Equal(["Symbol"], saved.Columns);
        using var reopened = Window(folder);
        reopened.Request.CurrentPreset = reopened.Request.Presets.Single(p => p.Name == "Cheap movers");
        // Reopening from the file puts the filter value back on the Price control.
        Assert.Equal(5m, Filter(reopened, "Price").Maximum);
    }

    [Fact]
    public async Task A_saved_scan_renamed_and_another_deleted_through_the_selector_are_read_back_so()
    {
        var folder = new TempUserFiles();
        // Two scans are saved to the file before the window opens.
        var saved = new ScannerPresetProvider(folder, new NewtonSoftJsonSerializer());
        saved.AddNewScanner("Cheap");
        saved.AddNewScanner("Busy");
        var dialogs = new NamingAnswers("Cheap movers");
        // Each call reads the file anew through a fresh provider.
        string[] ReadBack() => new ScannerPresetProvider(folder, new NewtonSoftJsonSerializer()).Presets.Select(p => p.Name).ToArray();
        using var window = Window(folder, dialogs);
        var selector = window.Request.PresetSelector;
        // A built-in scan is neither renamed nor deleted.
        window.Request.CurrentPreset = window.Request.PresetsManager.ReadOnlyPresets[0];
        Assert.False(selector.RenameCommand.CanExecute(null) || selector.DeleteCommand.CanExecute(null));

        window.Request.CurrentPreset = window.Request.Presets.Single(p => p.Name == "Cheap");
        // An edit of a saved scan is saved in place, and the Save button is told it has gone off.
        Filter(window, "Price").ToggleCommand.Execute(true);
        Filter(window, "Price").Minimum = 3;
        var saveTurnedOff = false;
        // The flag is set only if Save reports it cannot run when its CanExecuteChanged fires,
        // that is, when Save has turned off.
        selector.SaveCommand.CanExecuteChanged += (_, _) => saveTurnedOff = !selector.SaveCommand.CanExecute(null);
        selector.SaveCommand.Execute(null);
        Assert.True(saveTurnedOff);
        // A rename saves the edits too, so Save goes off again.
        Filter(window, "Price").Minimum = 4;
        saveTurnedOff = false;
        await selector.RenameCommand.ExecuteAsync(null);
        Assert.True(saveTurnedOff);
        // The rename dialog is titled "Rename" and is given the other saved names, so "Busy"
        // cannot be taken.
        Assert.Equal("Rename", dialogs.Title);
        Assert.Contains("Busy", dialogs.Refused);
        // The renamed scan keeps its place ahead of "Busy" in the file.
        Assert.Equal(["Cheap movers", "Busy"], ReadBack());
        var busy = window.Request.Presets.Single(p => p.Name == "Busy");
        window.Request.CurrentPreset = busy;
        selector.DeleteCommand.Execute(null);

        Assert.DoesNotContain(busy, window.Request.Presets);
        // After the deletion the window moves to another preset rather than keeping the deleted
        // one.
        Assert.NotSame(busy, window.Request.CurrentPreset);
        Assert.Equal(["Cheap movers"], ReadBack());
    }

    [Fact]
    public void Scans_saved_before_a_start_that_found_the_file_held_open_are_kept_by_the_next_save()
    {
        var folder = new TempUserFiles();
        new ScannerPresetProvider(folder, new NewtonSoftJsonSerializer()).AddNewScanner("Cheap");
        ScannerPresetProvider provider;
        // Another program holds the file open, unshared, while the window starts.
        using (new FileStream(Path.Combine(folder.AppUserFilesLocation.FullName, "Scanner.Presets.json"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            provider = new ScannerPresetProvider(folder, new NewtonSoftJsonSerializer());
        // While the file was held open the provider read nothing, and its construction did not
        // fail.
        Assert.Empty(provider.Presets);

        // Adding a scan once the lock is gone keeps the scan already in the file, and the new scan
        // comes first.
        provider.AddNewScanner("Busy");
        Assert.Equal(["Busy", "Cheap"], new ScannerPresetProvider(folder, new NewtonSoftJsonSerializer()).Presets.Select(p => p.Name));
    }
}
