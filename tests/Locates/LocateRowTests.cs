using System.ComponentModel;
using System.Reflection;
using RalvoLio.DataClient.Locator;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;

namespace DalmeTix.Tests.Locates;

// The pending-locate rows of the locate grid and their comparer (internal types of the library,
// reached by name).
public class LocateRowTests
{
    private static readonly Assembly Library = typeof(LocatePendingItem).Assembly;

    private static object Row(string symbol, FixOrderStatus status, int shares, int locateShares, bool isAsk)
        => Activator.CreateInstance(Library.GetType("caltaVan.UI.ShortLocate.PendingLocateRowViewModel")!,
            new LocatePendingItem(new(symbol.Length), symbol, LocateType.Locate, 0.01m, shares, locateShares,
                DateTime.Today, status, isAsk, 1, 1, "q", 1))!;

    [Fact]
    public void Pending_rows_sort_sells_last_and_unavailable_before_them_then_by_the_column()
    {
        var comparerType = Library.GetType("caltaVan.UI.ShortLocate.PendingRowComparer")!;
        var comparer = Activator.CreateInstance(comparerType, "Symbol", ListSortDirection.Ascending)!;
        var compare = comparerType.GetMethod("Compare")!;
        var sell = Row("AAPL", FixOrderStatus.New, -500, -300, true);
        var cancelling = Row("AAA", FixOrderStatus.PendingCancel, 100, 0, false);
        var rows = new List<object> { sell, Row("MSFT", FixOrderStatus.New, 200, 0, false), cancelling, Row("GME", FixOrderStatus.PendingNew, 300, 0, false) };

        rows.Sort((x, y) => (int)compare.Invoke(comparer, new[] { x, y })!);

        string Text(object row, string property) => (string)row.GetType().GetProperty(property)!.GetValue(row)!;
        Assert.Equal(new[] { "GME", "MSFT", "AAA", "AAPL" }, rows.Select(r => Text(r, "Symbol")));
        // A sell shows what is left of it over its size; a row being cancelled shows no count.
        Assert.Equal(("200/500", "Unavailable", "300"), (Text(sell, "Shares"), Text(cancelling, "Shares"), Text(rows[0], "Shares")));
    }

    // The locate window shows the hot shorts its view model loads for the account, each row with
    // its symbol, the shares located and its quantity to locate.
    [Fact]
    public void The_locate_window_lists_the_hot_shorts_its_view_model_loads_with_their_locate()
    {
        var tab = DalmeTix.Tests.caltaVan.SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/Locates/ShortLocateView.xaml").Descendants()
            .Single(e => e.Name.LocalName == "TabItem" && (string?)e.Attribute("Header") == "Hot Shorts");
        var list = tab.Descendants().Single(e => e.Name.LocalName == "ItemsControl");
        Assert.Equal("HotShorts", DalmeTix.Tests.caltaVan.SourceMarkup.BindingPath(list, "ItemsSource"));
        Assert.NotNull(Library.GetType("caltaVan.UI.Locates.ShortLocateViewModel")!.GetProperty("HotShorts"));
        var row = Library.GetType("caltaVan.UI.Locates.HotShortViewModel")!;
        var paths = list.Descendants().SelectMany(e => new[] { "Text", "Command" }.Select(a => DalmeTix.Tests.caltaVan.SourceMarkup.BindingPath(e, a))).OfType<string>().ToList();
        Assert.Equal(new[] { "LocateCommand", "LocateQuantity", "MaxCommand", "SharesLocatedSum", "Symbol" }, paths.Order());
        Assert.All(paths, path => Assert.NotNull(row.GetProperty(path)));
    }
}
