/*
 * Account fields a list can be sorted by; explicit values 0 to 4 keep each number fixed.
 */
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Filters
{
    public enum RiskAccountManagerSortType : int
    {
        EquityPct = 0,
        Equity = 1,
        DayTotalPl = 2,
        Exposure = 3,
        SodEquity = 4,
    }
}
