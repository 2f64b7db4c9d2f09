/*
 * A mutable record that carries the filter, paging and sort options for a position-manager query.
 * Each value sits in a private field behind a plain get/set property, with no checks. Callers
 * either start from the parameterless constructor and set properties, or pass every value to the
 * full constructor. As a record, two instances compare equal when all their field values are
 * equal.
 */
using BaseUtils.Markets;
using Newtonsoft.Json;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.OldFixXml.Enums;
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Pagination.Filters
{
    public record PositionManagerFilters
    {
        int _page;
        long _requesterTraderId;
        /// <summary>
        /// The string filters start as empty strings, not null, so a default-built instance holds
        /// no null text. The setters still store whatever they are given, including null.
        /// </summary>
        string _server = string.Empty;
        string _firm = string.Empty;
        string _branch = string.Empty;
        string _account = string.Empty;
        string _symbol = string.Empty;
        SecurityType _securityType;
        FixAccountType _accountType;
        FixPositionSide _side;
        FixPutCall _putCall;
        DayOvernightEnum _dayOvernight;
        bool _openPositionsOnly;
        /// <summary>
        /// Compressed is true only on the parameterless path. The full constructor always
        /// overwrites it with its argument.
        /// </summary>
        bool _compressed = true;
        ServerSideSortDirection _sortDirection;
        bool _allPages;
        bool _fuzzySymbolSearch;
        /// <summary>
        /// By default, sorting is on the DBPositionID column. The nullable type lets a caller clear
        /// the sort entirely through SortInfo.
        /// </summary>
        RiskSortInfo<PositionManagerColumnType>? _sortInfo = new(PositionManagerColumnType.DBPositionID);

        /// <summary>
        /// Keeps every field initializer default: page 0, empty strings, the default enum values,
        /// Compressed true and the DBPositionID sort.
        /// </summary>
        public PositionManagerFilters()
        {

        }

        public PositionManagerFilters(int page, long requesterTraderId, string server, string firm, string branch,
            string account, string symbol, SecurityType securityType, FixAccountType accountType, FixPositionSide side,
            FixPutCall putCall, DayOvernightEnum dayOvernight, bool openPositionsOnly, bool compressed,
            ServerSideSortDirection sortDirection, bool allPages, bool fuzzySymbolSearch, PositionManagerColumnType columnType)
        {
            // Every assignment goes through a setter that only stores the value, so nothing is
            // range-checked. For example, a page of -1 is kept as -1.
            Page = page;
            RequesterTraderId = requesterTraderId;
            Server = server;
            Firm = firm;
            Branch = branch;
            Account = account;
            Symbol = symbol;
            SecurityType = securityType;
            AccountType = accountType;
            Side = side;
            PutCall = putCall;
            DayOvernight = dayOvernight;
            OpenPositionsOnly = openPositionsOnly;
            Compressed = compressed;
            SortDirection = sortDirection;
            AllPages = allPages;
            FuzzySymbolSearch = fuzzySymbolSearch;
            // A fresh sort object is always built from columnType, so SortInfo is never null after
            // this constructor. The direction is not passed in here; it stays in SortDirection.
            SortInfo = new RiskSortInfo<PositionManagerColumnType>(columnType);
        }

        /// <summary>
        /// The current page in case listing takes multiple pages
        /// </summary>
        public int Page { get => _page; set => _page = value; }

        /// <summary>
        /// The requesting trader id in case we want to filter by requesting parties
        /// </summary>
        public long RequesterTraderId { get => _requesterTraderId; set => _requesterTraderId = value; }

        public string Server { get => _server; set => _server = value; }

        public string Firm { get => _firm; set => _firm = value; }

        public string Branch { get => _branch; set => _branch = value; }

        public string Account { get => _account; set => _account = value; }

        public string Symbol { get => _symbol; set => _symbol = value; }

        public SecurityType SecurityType { get => _securityType; set => _securityType = value; }

        public FixAccountType AccountType { get => _accountType; set => _accountType = value; }

        public FixPositionSide Side { get => _side; set => _side = value; }

        public FixPutCall PutCall { get => _putCall; set => _putCall = value; }

        public DayOvernightEnum DayOvernight { get => _dayOvernight; set => _dayOvernight = value; }

        public bool OpenPositionsOnly { get => _openPositionsOnly; set => _openPositionsOnly = value; }

        public bool Compressed { get => _compressed; set => _compressed = value; }

        public ServerSideSortDirection SortDirection { get => _sortDirection; set => _sortDirection = value; }

        public bool AllPages { get => _allPages; set => _allPages = value; }

        public bool FuzzySymbolSearch { get => _fuzzySymbolSearch; set => _fuzzySymbolSearch = value; }

        public RiskSortInfo<PositionManagerColumnType>? SortInfo { get => _sortInfo; set => _sortInfo = value; } //null accepted in case the user is clicking on the page retrieving data they already have by scrolling
    }
}
