using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.CompilerServices;
using RalvoLio.Models.Scanner.Requests;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// Request object to be consumed by the Scanner IScannerService
/// </summary>
[Obsolete("Use ScannerSearch in Models")]
public record ScannerRequest
{
    /// <summary>
    /// Used with object initializers, which must set every required member.
    /// </summary>
    public ScannerRequest()
    {
    }

    /// <param name="Filters"> The list of filters to pass in-order to the Scanner Engine</param>
    /// <param name="OrderBy">
    /// The optional property to sort the <see cref="ScannerResponse.Results"/>
    /// by in ascending or descending order
    /// </param>
    /// <param name="Limit">
    /// The number of items to return from the Scanner Engine limited to <see cref="ScannerLimit.MaxLimit"/>
    /// </param>
    /// <param name="Page">The page index of results from the Scanner Engine</param>
    [SetsRequiredMembers]
    public ScannerRequest(
        IReadOnlyCollection<ScannerFilterItem> Filters,
        ScannerOrderBy? OrderBy = default,
        ScannerLimit? Limit = default,
        ScannerPage? Page = default)
    {
        this.Filters = Filters;
        // A missing sort falls back to ScannerOrderBy.Default, whereas the Empty request below
        // uses ScannerOrderBy.Empty.
        this.OrderBy = OrderBy ?? ScannerOrderBy.Default;
        // Limit is the only settable member, so it can still be changed after construction.
        this.Limit = Limit ?? ScannerLimit.Default;
        // A missing page starts at ScannerPage.Empty, the same as the Empty request.
        this.Page = Page ?? ScannerPage.Empty;
    }

    /// <summary>
    /// Gets the <see cref="ScannerFilterItem"/> collection
    /// </summary>
    public required IReadOnlyCollection<ScannerFilterItem> Filters { get; init; }

    /// <summary>
    /// Gets the key and <see cref="DirectionType"/>
    /// to sort the <see cref="ScannerResponse.Results"/>
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public required ScannerOrderBy? OrderBy { get; init; }

    /// <summary>
    /// Gets or sets the max records to request from the Scanner Engine.
    /// Set to <see cref="ScannerLimit.MaxLimit"/> to get the most rows.
    /// </summary>
    public required ScannerLimit Limit { get; set; }

    /// <summary>
    /// Gets the index to skip records from the Scanner Engine
    /// </summary>
    public required ScannerPage Page { get; init; }

    /// <summary>
    /// Checks whether the json request body will not <i>throw</i> during deserialization
    /// </summary>
    /// <returns>
    /// The value <see langword="true"/> if the request body is serializeable; <see langword="false"/> otherwise.
    /// </returns>
    /// <remarks>
    /// Does a fast validation that the filters are present and not empty
    /// </remarks>
    public bool IsValid()
    {
        // Checked first because Any throws on a null source; a null or an empty filter list both
        // make the request invalid.
        var filtersNotNull = Filters is not null;

        return filtersNotNull && Filters.Any();
    }

    /// <summary>
    /// Lets callers unpack a request positionally, as in var (filters, orderBy, limit, page) =
    /// request.
    /// </summary>
    public void Deconstruct(
        out IReadOnlyCollection<ScannerFilterItem> filters,
        out ScannerOrderBy? orderBy,
        out ScannerLimit limit,
        out ScannerPage page)
    {
        filters = Filters;
        orderBy = OrderBy;
        limit = Limit;
        page = Page;
    }

    /// <summary>
    /// The request each search was made from or read into, so a search read back gives the same
    /// request (and filter list) again.
    /// </summary>
    private static readonly ConditionalWeakTable<ScannerSearch, ScannerRequest> RequestOfSearch = new();

    /// <summary>
    /// The search the data client runs (and a preset stores) for this request: fields as the JSON
    /// writes them (camelCase), operators by their symbol, sort direction by name.
    /// </summary>
    public static implicit operator ScannerSearch(ScannerRequest request)
    {
        if (request is null) return null;
        var search = new ScannerSearch
        {
            Filters = request.Filters?.Select(f => new ScannerSearchFilter
            {
                FieldName = WireName(f.FieldName),
                Operator = JsonConvert.SerializeObject(f.Operator, new StringEnumConverter()).Trim('"'),
                Value = f.Value,
            }).ToList() ?? [],
            OrderBy = new ScannerSearchOrderBy
            {
                FieldName = WireName(request.OrderBy?.FieldName ?? ScannerField.Empty),
                Direction = (request.OrderBy?.Direction ?? FilterSortDirection.Asc).ToString(),
            },
            Limit = request.Limit.Limit,
            Page = request.Page.Page,
        };
        RequestOfSearch.AddOrUpdate(search, request);
        return search;
    }

    /// <summary>
    /// The request of a stored search: the one it was made from, else one read from it (field
    /// names as stored; an empty sort field gives no sort).
    /// </summary>
    public static implicit operator ScannerRequest(ScannerSearch search) =>
        search is null ? null : RequestOfSearch.GetValue(search, s => new ScannerRequest
        {
            Filters = s.Filters?.Select(f => new ScannerFilterItem(
                f.FieldName,
                JsonConvert.DeserializeObject<FilterOperator>($"\"{f.Operator}\"", new StringEnumConverter()),
                f.Value)).ToList() ?? [],
            OrderBy = string.IsNullOrEmpty(s.OrderBy?.FieldName)
                ? ScannerOrderBy.Empty
                : new ScannerOrderBy(s.OrderBy.FieldName, Enum.TryParse<FilterSortDirection>(s.OrderBy.Direction, true, out var direction) ? direction : FilterSortDirection.Asc),
            Limit = new ScannerLimit(s.Limit),
            Page = new ScannerPage(s.Page),
        });

    private static string WireName(ScannerField field) => string.IsNullOrEmpty(field.FieldName) ? string.Empty : field.ToCamelCase();

    /// <summary>
    /// An empty request to be used in NullObject scenarios.
    /// </summary>
    public static readonly ScannerRequest Empty = new()
    {
        Filters = [],
        Limit = ScannerLimit.Default,
        OrderBy = ScannerOrderBy.Empty,
        Page = ScannerPage.Empty,
    };
}
