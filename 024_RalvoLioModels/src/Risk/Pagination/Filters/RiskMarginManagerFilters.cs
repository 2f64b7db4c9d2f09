/*
 * Carries one page request for margin-manager risk data: the requester, the page, server, firm and
 * symbol text filters, and sort settings whose column starts out as Symbol.
 */
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Pagination.Filters;

public class RiskMarginManagerFilters
{
    public int Page { get; set; }
    public long RequesterTraderId { get; set; }
    /// <summary>
    /// Text filters start as empty strings rather than null.
    /// </summary>
    public string Server { get; set; } = string.Empty;
    public string Firm { get; set; } = string.Empty;
    public string Symbol { get; set; } = string.Empty;
    public ServerSideSortDirection SortDirection { get; set; }
    public RiskSortInfo<RiskMarginManagerColumnType> SortInfo { get; set; } = new RiskSortInfo<RiskMarginManagerColumnType>(RiskMarginManagerColumnType.Symbol);

    public RiskMarginManagerFilters(long requesterTraderId)
    {
        RequesterTraderId = requesterTraderId;
        // Runs after the property initializer has built SortInfo, so the column ends up Symbol
        // whatever that constructor did with its argument.
        SortInfo.ColumnType = RiskMarginManagerColumnType.Symbol;
    }
}
