/*
 * Checks ScannerSearch: it is valid only with at least one filter, ToString gives a one-line
 * summary for logs with a default limit of 10 and page 0, and it survives a JSON round trip.
 */
using RalvoLio.Models.Scanner.Requests;

namespace DalmeTix.Tests.Models;

public class ScannerSearchTests
{
    [Fact]
    public void SearchNeedsAFilterAndDescribesItselfForTheLog()
    {
        var empty = new ScannerSearch();
        var search = new ScannerSearch
        {
            Filters = new[] { new ScannerSearchFilter { FieldName = "Price", Operator = ">", Value = "5" }, new ScannerSearchFilter { FieldName = "Volume", Value = "100000" } },
            OrderBy = new ScannerSearchOrderBy { FieldName = "Change", Direction = "Desc" },
            Page = 2,
        };

        Assert.False(empty.IsValid);
        Assert.False(new ScannerSearch { Filters = null }.IsValid);
        Assert.True(search.IsValid);
        Assert.Equal("Filters: [], OrderBy: None, Limit: 10, Page: 0", empty.ToString());
        Assert.Equal("Filters: [Price > 5, Volume 100000], OrderBy: Change Desc, Limit: 10, Page: 2", search.ToString());
        // A filter with nothing set prints as an empty string.
        Assert.Equal(string.Empty, new ScannerSearchFilter().ToString());
    }

    [Fact]
    public void SearchTravelsAsJson()
    {
        var search = new ScannerSearch { Filters = new[] { new ScannerSearchFilter { FieldName = "Price", Operator = ">", Value = "5" } }, Limit = 25 };

        // Comparing the ToString of both copies checks filters, order, limit and page in one step,
        // including the non-default limit of 25.
        var back = Newtonsoft.Json.JsonConvert.DeserializeObject<ScannerSearch>(Newtonsoft.Json.JsonConvert.SerializeObject(search));

        Assert.Equal(search.ToString(), back.ToString());
    }
}
