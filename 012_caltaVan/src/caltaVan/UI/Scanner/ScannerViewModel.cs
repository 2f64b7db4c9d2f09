#pragma warning disable CS0618 // the editor's requests are the obsolete ScannerRequest records; the data client runs ScannerSearch
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core.Columns;
using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Scanner.Service;
using caltaVan.UI.Scanner.ViewModels;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.Models.Scanner.Requests;
using RalvoLio.Models.Scanner.Results;

namespace caltaVan.UI.Scanner;

/// <summary>
/// The scanner window ("ProScanner"): its request editor picks a preset and edits filters, the
/// current request runs through the data client's scanner requests, and each answer fills the
/// results and the match count.
/// </summary>
[ComponentDeclaration(
    "ProScanner",
    typeof(ScannerView),
    FormType = FormTypeEnum.Scanner,
    TypeWindows = TypeWindows.ScannerComponent,
    ToolbarKey = "ProScanner",
    Title = "ProScanner",
    DisableUpdateSymbolTitle = true,
    RibbonGroup = WpfShellRibbonGroup.General)]
public sealed class ScannerViewModel : ObservableObject, IDisposable
{
    private readonly IScannerRequestProvider _requestProvider;
    private readonly IUIThreadScheduler _uiScheduler;
    private readonly SerialDisposable _scan = new();

    public ScannerViewModel(IScannerPresetProvider presetProvider, IScannerRequestProvider requestProvider, IDialogService dialogService, IUIThreadScheduler uiScheduler)
    {
        PresetProvider = presetProvider;
        DialogService = dialogService;
        _requestProvider = requestProvider;
        _uiScheduler = uiScheduler;

        Request = new ScannerRequestViewModel(this) { ColumnDefinition = ColumnDefinition, PresetChangeHandler = ShowPresetColumns };
        ShowPresetColumns(Request.CurrentPreset);
        Request.PropertyChanged += OnRequestPropertyChanged;
        Run();
    }

    public IScannerPresetProvider PresetProvider { get; }

    public IDialogService DialogService { get; }

    public ScannerRequestViewModel Request { get; }

    public ColumnDefinitionViewModel ColumnDefinition { get; } = ScannerUtils.CreateColumnDefinition();

    /// <summary>
    /// The rows of the last answer, in its order.
    /// </summary>
    public ScannerResultsBindingList Results { get; } = new();

    public void Dispose()
    {
        Request.PropertyChanged -= OnRequestPropertyChanged;
        _scan.Dispose();
        Request.Dispose();
    }

    private void OnRequestPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ScannerRequestViewModel.CurrentScannerRequest))
            Run();
    }

    /// <summary>
    /// Replaces the running scan with the current request; a request without filters is not sent
    /// and leaves no results.
    /// </summary>
    private void Run()
    {
        _scan.Disposable = null;
        var request = Request.CurrentScannerRequest;
        if (!request.IsValid())
        {
            Results.UpdateAll([]);
            Request.MatchResult = MatchResult.Default;
            return;
        }

        ScannerSearch search = request;
        search.IncludedFields = ColumnDefinition.GetVisibleColumnNames();
        _scan.Disposable = _requestProvider.Observe(search)
            .ObserveOn(_uiScheduler)
            .Subscribe(OnResults);
    }

    private void OnResults(ScannerResultsDto results)
    {
        Results.ApplyRows(results.Results);
        Request.MatchResult = new MatchResult(results.ReturnedResults, results.TotalResults);
    }

    /// <summary>
    /// Shows the columns a preset names (all of them when it names none).
    /// </summary>
    private void ShowPresetColumns(ScannerPresetViewModel? preset)
    {
        foreach (var column in ColumnDefinition.Columns)
            column.Visible = preset?.Columns is not { Count: > 0 } names || names.Contains(column.Binding);
    }
}
