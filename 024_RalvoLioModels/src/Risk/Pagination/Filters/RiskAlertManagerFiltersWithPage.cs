/*
 * Holds the text filters, alert type, priority and system flags, date and page number for a paged
 * risk-alert query made for one trader. Text filters start empty rather than null.
 */
using RalvoLio.Models.Risk.Enums;

namespace RalvoLio.Models.Risk.Pagination.Filters;

public class RiskAlertManagerFiltersWithPage
{
    public string Server { get; set; } = string.Empty;
    public string Firm { get; set; } = string.Empty;
    public string Branch { get; set; } = string.Empty;
    public string Account { get; set; } = string.Empty;
    public string ByManager { get; set; } = string.Empty;
    public string AlertTitle { get; set; } = string.Empty;

    public RiskAlertManagerFiltersWithPage(long requesterTraderId)
    {
        RequesterTraderId = requesterTraderId;
    }
    public int Page { get; set; }
    public long RequesterTraderId { get; set; }
    public RiskAlertType RiskAlertType { get; set; }
    public bool PriorityOnly { get; set; }
    public bool AllPriorityOnly { get; set; }
    public bool SystemOnly { get; set; }
    /// <summary>
    /// The constructor sets only the trader id, so this stays DateTime.MinValue until a caller
    /// assigns it.
    /// </summary>
    public DateTime Date { get; set; }
}
