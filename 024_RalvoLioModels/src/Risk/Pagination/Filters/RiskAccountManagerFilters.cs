/*
 * Two filter shapes for a risk account manager query, both started from a requester trader id and
 * carrying text filters, a page number and threshold conditions. The obsolete shape holds its sort
 * column as a flat field. The newer shape keeps the sort column inside a RiskSortInfo object, and
 * its CopyFrom fills a new instance from an old one.
 */
using System;
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Pagination.Filters;

[Obsolete]
public class RiskAccountManagerFiltersWithPageAndSorting
{
    /// <summary>
    /// The requester id is the only constructor argument; every other value starts at its default.
    /// </summary>
    public RiskAccountManagerFiltersWithPageAndSorting(long requesterTraderId)
    {
        RequesterTraderId = requesterTraderId;
    }

    public string Server { get; set; } = string.Empty;
    public string Firm { get; set; } = string.Empty;
    public string Symbol { get; set; } = string.Empty;
    public string Trader { get; set; } = string.Empty;
    public string Account { get; set; } = string.Empty;
    public int Page { get; set; }
    public long RequesterTraderId { get; set; }
    public int Equity { get; set; }
    /// <summary>
    /// Equity, EquityPct and DayTotalPl are whole-number thresholds, each followed by the
    /// FilterCondition that goes with it.
    /// </summary>
    public FilterCondition EquityFilterCondition { get; set; }
    public int EquityPct { get; set; }
    public FilterCondition EquityPctFilterCondition { get; set; }
    public int DayTotalPl { get; set; }
    public FilterCondition DayTotalFilterCondition { get; set; }
    public bool IncludeInactive { get; set; }
    public bool OptionsOnly { get; set; }
    public RiskAccountManagerColumnType SortType { get; set; }
    public ServerSideSortDirection SortDirection { get; set; }
}

public class RiskAccountManagerFilters
{
    public RiskAccountManagerFilters(long requesterTraderId)
    {
        RequesterTraderId = requesterTraderId;
        // Property initializers run before the constructor body, so SortInfo already exists here
        // and only its column is set.
        SortInfo.ColumnType = RiskAccountManagerColumnType.EquityPct;
    }

    public string Server { get; set; } = string.Empty;
    public string Firm { get; set; } = string.Empty;
    public string Symbol { get; set; } = string.Empty;
    public string Trader { get; set; } = string.Empty;
    public string Account { get; set; } = string.Empty;
    public int Page { get; set; }
    public long RequesterTraderId { get; set; }
    public int Equity { get; set; }
    public FilterCondition EquityFilterCondition { get; set; }
    public int EquityPct { get; set; }
    public FilterCondition EquityPctFilterCondition { get; set; }
    public int DayTotalPl { get; set; }
    public FilterCondition DayTotalFilterCondition { get; set; }
    public bool IncludeInactive { get; set; }
    public bool OptionsOnly { get; set; }
    public bool EnableServerSideSorting { get; set; }
    public ServerSideSortDirection SortDirection { get; set; }

    public RiskSortInfo<RiskAccountManagerColumnType> SortInfo { get; set; } = new(RiskAccountManagerColumnType.EquityPct);
    
    /// <summary>
    /// Writes the old values into this instance and changes the existing SortInfo in place rather
    /// than replacing it.
    /// </summary>
    public void CopyFrom(RiskAccountManagerFiltersWithPageAndSorting oldSource)
    {
        Page = oldSource.Page;
        RequesterTraderId = oldSource.RequesterTraderId;
        Server = oldSource.Server;
        Firm = oldSource.Firm;
        Symbol = oldSource.Symbol;
        Trader = oldSource.Trader;
        Account = oldSource.Account;
        Equity = oldSource.Equity;
        EquityFilterCondition = oldSource.EquityFilterCondition;
        EquityPct = oldSource.EquityPct;
        EquityPctFilterCondition = oldSource.EquityPctFilterCondition;
        DayTotalPl = oldSource.DayTotalPl;
        DayTotalFilterCondition = oldSource.DayTotalFilterCondition;
        IncludeInactive = oldSource.IncludeInactive;
        OptionsOnly = oldSource.OptionsOnly;
        // Set to false whatever the source held, since the obsolete shape has no such flag.
        EnableServerSideSorting = false;
        // The flat SortType becomes the sort column inside SortInfo.
        SortInfo.ColumnType = oldSource.SortType;
    }
}
