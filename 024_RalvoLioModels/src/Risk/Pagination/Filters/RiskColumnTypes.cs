namespace RalvoLio.Models.Risk.Pagination.Filters;

/// <summary>
/// Sort columns of the risk account manager grid. Names and numbers follow
/// RiskAccountManagerSortType, which the older saved settings carry.
/// </summary>
public enum RiskAccountManagerColumnType : int
{
    EquityPct = 0,
    Equity = 1,
    DayTotalPl = 2,
    Exposure = 3,
    SodEquity = 4,
}

/// <summary>
/// Sort columns of the margin manager grid.
/// </summary>
public enum RiskMarginManagerColumnType : int
{
    Symbol = 0,
}

/// <summary>
/// Sort columns of the position manager grid.
/// </summary>
public enum PositionManagerColumnType : int
{
    DBPositionID = 0,
}
