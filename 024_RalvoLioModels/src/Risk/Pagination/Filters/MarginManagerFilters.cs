/*
 * Holds the text filters, sort settings and page number for a paged margin-manager query made for
 * one trader. Text filters start empty rather than null.
 */
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Pagination.Filters;

public class MarginManagerFilters
{
    public string Server { get; set; } = string.Empty;
    public string Firm { get; set; } = string.Empty;
    public string Symbol { get; set; } = string.Empty;
    public RiskSortInfo<RiskMarginManagerColumnType> SortInfo { get; set; }
        = new RiskSortInfo<RiskMarginManagerColumnType>(RiskMarginManagerColumnType.Symbol);

    public MarginManagerFilters(long requesterTraderId)
    {
        RequesterTraderId = requesterTraderId;
        // Runs after the property initializer has built SortInfo, so the column is Symbol once
        // construction ends.
        SortInfo.ColumnType = RiskMarginManagerColumnType.Symbol;
    }
    public int Page { get; set; }
    public long RequesterTraderId { get; set; }
    public ServerSideSortDirection SortDirection { get; set; }
}
