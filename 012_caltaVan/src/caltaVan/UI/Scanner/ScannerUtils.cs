#pragma warning disable CS0618 // the editor's requests are the obsolete ScannerRequest records; presets store them as ScannerSearch
using System.ComponentModel;
using caltaVan.Core.Columns;
using caltaVan.UI.Scanner.Filters;
using caltaVan.UI.Scanner.Service;
using caltaVan.UI.Scanner.ViewModels;

namespace caltaVan.UI.Scanner;

/// <summary>
/// What the scanner window starts from: its filters, its built-in scans, the custom scan an edit
/// goes to, and its results columns.
/// </summary>
public static class ScannerUtils
{
    private const string Symbol = "Symbol";

    /// <summary>
    /// New filter view models on each call, so windows never share filter state. The fields are
    /// the quote and fundamental ranges the news scanner filters on, named as the request writes
    /// them.
    /// </summary>
    public static IReadOnlyList<GroupedFilters> CreateGroupedFilters() =>
    [
        new GroupedFilters("Quote")
        {
            Filters =
            [
                new MinMaxFilterViewModel { DisplayName = "Price", FieldName = "price" },
                new MinMaxFilterViewModel { DisplayName = "Change", FieldName = "changeAbs" },
                new MinMaxFilterViewModel { DisplayName = "Change %", FieldName = "changePct" },
                new MinMaxFilterViewModel { DisplayName = "Volume", FieldName = "volume" },
            ],
        },
        new GroupedFilters("Fundamental")
        {
            Filters =
            [
                new MinMaxFilterViewModel { DisplayName = "Market Cap", FieldName = "marketCap" },
                new MinMaxFilterViewModel { DisplayName = "Shares Outstanding", FieldName = "sharesOutstanding" },
                new MinMaxFilterViewModel { DisplayName = "Float", FieldName = "sharesFloat" },
                new MinMaxFilterViewModel { DisplayName = "Float %", FieldName = "floatPercentage" },
                new MinMaxFilterViewModel { DisplayName = "Short Interest", FieldName = "shortInterest" },
                new MinMaxFilterViewModel { DisplayName = "Short Interest Ratio", FieldName = "shortInterestRatio" },
                new MinMaxFilterViewModel { DisplayName = "Volume 30 days avg", FieldName = "averageDailyVolume30" },
            ],
        },
    ];

    /// <summary>
    /// The built-in scans, the lists the Top List offers: the most traded symbols and the biggest
    /// movers up and down, by percent and by net change.
    /// </summary>
    public static IReadOnlyList<ScannerPresetViewModel> CreateDefaultPresets() =>
    [
        BuiltIn("Most Active", new ScannerFilterItem("volume", FilterOperator.GreaterOrEqual, "1"), new ScannerOrderBy("volume", FilterSortDirection.Desc)),
        BuiltIn("% Change Up", new ScannerFilterItem("changePct", FilterOperator.GreaterOrEqual, "0"), new ScannerOrderBy("changePct", FilterSortDirection.Desc)),
        BuiltIn("% Change Down", new ScannerFilterItem("changePct", FilterOperator.LessOrEqual, "0"), new ScannerOrderBy("changePct", FilterSortDirection.Asc)),
        BuiltIn("Net Change Up", new ScannerFilterItem("changeAbs", FilterOperator.GreaterOrEqual, "0"), new ScannerOrderBy("changeAbs", FilterSortDirection.Desc)),
        BuiltIn("Net Change Down", new ScannerFilterItem("changeAbs", FilterOperator.LessOrEqual, "0"), new ScannerOrderBy("changeAbs", FilterSortDirection.Asc)),
    ];

    /// <summary>
    /// The editable scan the window starts on: no filters, the request's default sort and limit.
    /// </summary>
    public static ScannerPresetViewModel CreateDefaultCustomPreset() => new(ScannerPresetViewModel.DefaultName)
    {
        IsReadOnly = false,
        Columns = [Symbol],
        Request = new ScannerRequest { Filters = [], OrderBy = ScannerOrderBy.Default, Limit = ScannerLimit.Default, Page = ScannerPage.Empty },
    };

    /// <summary>
    /// The results grid's columns: a result row is its symbol.
    /// </summary>
    public static ColumnDefinitionViewModel CreateColumnDefinition() => new()
    {
        Columns = new BindingList<Column> { new() { Header = Symbol, Binding = Symbol, Type = ColumnType.Symbol } },
    };

    private static ScannerPresetViewModel BuiltIn(string name, ScannerFilterItem filter, ScannerOrderBy orderBy) => new(name)
    {
        IsReadOnly = true,
        Columns = [Symbol],
        Request = new ScannerRequest { Filters = [filter], OrderBy = orderBy, Limit = ScannerLimit.Default, Page = ScannerPage.Empty },
    };
}
