/*
 * Scanner query sent as a request: filters, a sort field, paging and optional field selection.
 * ToString renders the filters and sort for logging, and IsValid needs at least one filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalvoLio.Models.Scanner.Requests
{
    [Serializable]
    public class ScannerSearch
    {
        public IReadOnlyCollection<ScannerSearchFilter> Filters { get; set; } = Array.Empty<ScannerSearchFilter>();
        public ScannerSearchOrderBy OrderBy { get; set; } = new();
        public int Page { get; set; }
        /// <summary>
        /// Page defaults to 0 and Limit to 10.
        /// </summary>
        public int Limit { get; set; } = 10;
        public IReadOnlyCollection<string> IncludedFields { get; set; } = Array.Empty<string>();
        public bool UseCompact { get; set; }



        /// <summary>
        /// For one filter "price &gt; 5" and no sort field this gives "Filters: [price &gt; 5],
        /// OrderBy: None, Limit: 10, Page: 0"; IncludedFields and UseCompact are left out.
        /// </summary>
        public override string ToString()
        {
            string filters = Filters.Count > 0
                ? "[" + string.Join(", ", Filters.Select(f => f.ToString())) + "]"
                : "[]";
            string orderBy = !string.IsNullOrWhiteSpace(OrderBy.FieldName)
                ? $"{OrderBy.FieldName} {OrderBy.Direction}"
                : "None";
            return $"Filters: {filters}, OrderBy: {orderBy}, Limit: {Limit}, Page: {Page}";
        }
        /// <summary>
        /// False for a null collection as well as an empty one.
        /// </summary>
        public bool IsValid => Filters?.Any() ?? false;
    }
}
