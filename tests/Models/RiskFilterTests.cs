/*
 * Checks three risk models: CopyFrom bringing settings from the older paged filter class into
 * RiskAccountManagerFilters, RiskAlert writing and reading its alert type as a number, and
 * IllogicalOptionAlertData merging a repeated alert.
 */
using RalvoLio.Models.Risk;
using RalvoLio.Models.Risk.Filters;
using RalvoLio.Models.Risk.Pagination.Filters;
using Newtonsoft.Json.Linq;

namespace DalmeTix.Tests.Models;

public class RiskFilterTests
{
    [Fact]
    public void CopyFromMigratesOldSettingsAndTurnsServerSortingOff()
    {
#pragma warning disable CS0612
        // The 42 is the requester id that CopyFrom should carry over in place of the 1 the target
        // starts with.
        var old = new RiskAccountManagerFiltersWithPageAndSorting(42)
        {
            Firm = "F1", Account = "A1", Page = 3, Equity = 1000,
            EquityFilterCondition = FilterCondition.GreaterThanOrEqual,
            OptionsOnly = true, SortType = RiskAccountManagerColumnType.DayTotalPl,
        };
#pragma warning restore CS0612
        var filters = new RiskAccountManagerFilters(1) { EnableServerSideSorting = true };
        // Kept so the test can show that CopyFrom updates the existing SortInfo rather than
        // replacing it.
        var sortInfo = filters.SortInfo;

        filters.CopyFrom(old);

        Assert.Equal(42, filters.RequesterTraderId);
        Assert.Equal(("F1", "A1", 3, 1000), (filters.Firm, filters.Account, filters.Page, filters.Equity));
        Assert.Equal(FilterCondition.GreaterThanOrEqual, filters.EquityFilterCondition);
        Assert.True(filters.OptionsOnly);
        // Server-side sorting ends up off after the copy, even though it was on beforehand.
        Assert.False(filters.EnableServerSideSorting);
        Assert.Same(sortInfo, filters.SortInfo);
        Assert.Equal(RiskAccountManagerColumnType.DayTotalPl, filters.SortInfo.ColumnType);
    }

    [Fact]
    public void RiskAlertTravelsWithItsTypeAsANumber()
    {
        // AlertTypeInt backs AlertType; the JSON must hold the number 3 under AlertType, and
        // reading it back must give the same type.
        var alert = new RiskAlert { AlertTypeInt = 3, Account = "A1" };

        var json = JObject.FromObject(alert);

        Assert.Equal(3, (int)json["AlertType"]);
        Assert.Equal(3, (int)Newtonsoft.Json.JsonConvert.DeserializeObject<RiskAlert>(json.ToString()).AlertType);
    }

    [Fact]
    public void RepeatedIllogicalOptionAlertKeepsTheLatestPricesAndAddsContracts()
    {
        var alert = new IllogicalOptionAlertData(1, default, default, 1.10m, 1.00m, 1.05m, 1.10m, 5m, 0.05m, 3);

        // Order id, prices and midpoint take the newer values, while contracts add up: 3 from the
        // first alert and 2 from the repeat give 5.
        alert.UpdateAndKeepCount(new IllogicalOptionAlertData(2, default, default, 1.20m, 1.10m, 1.15m, 1.20m, 4m, 0.05m, 2));

        Assert.Equal((2L, 1.20m, 1.15m, 5m), (alert.OrderID, alert.PriceAvg, alert.Midpoint, alert.Contracts));
    }
}
