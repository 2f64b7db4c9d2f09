using Newtonsoft.Json;
using System;
using System.Collections.Generic;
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
