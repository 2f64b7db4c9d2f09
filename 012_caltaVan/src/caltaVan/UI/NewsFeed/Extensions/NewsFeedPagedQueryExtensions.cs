/*
 * Builds deep copies of a news-feed paged query and each of its filter sections. The top-level
 * Clone calls the per-section overloads, which in turn call the string-list and range overloads.
 * The result can therefore be edited without changing the source query. A null section or nested
 * filter stays null in the copy. The object passed in must not be null, because its members are
 * read directly.
 */
using System.Collections.Generic;
using System.Linq;
using RalvoLio.Models.News.NewsFeed;

namespace caltaVan.UI.NewsFeed.Extensions;

public static class NewsFeedPagedQueryExtensions
{
    /// <summary>
    /// The collection expression spreads the items into a new list, keeping their enumeration order
    /// and any duplicates. Adding to or removing from the copy leaves the source collection
    /// untouched.
    /// </summary>
    public static List<string> Clone(this ICollection<string> items) => [.. items];

    /// <summary>
    /// Because T is constrained to struct, Min and Max are copied by value, so the new range shares
    /// no state with the old one.
    /// </summary>
    public static RangeFilter<T> Clone<T>(this RangeFilter<T> filter)
        where T : struct => new()
        {
            Min = filter.Min,
            Max = filter.Max,
        };

    public static PaginationFilter Clone(this PaginationFilter filter) => new()
    {
        Page = filter.Page,
        Size = filter.Size,
        Sort = filter.Sort,
    };

    public static NewsFeedPagedOptionsFilter Clone(this NewsFeedPagedOptionsFilter filter) => new()
    {
        IncludeArchived = filter.IncludeArchived,
        IncludeBody = filter.IncludeBody,
    };

    /// <summary>
    /// If Feeds or Symbols is null, it stays null through ?., and otherwise it becomes a fresh
    /// list.
    /// </summary>
    public static NewsFeedMainFilter Clone(this NewsFeedMainFilter filter) => new()
    {
        Feeds = filter.Feeds?.Clone(),
        Symbols = filter.Symbols?.Clone(),
    };

    public static NewsFeedStoryFilter Clone(this NewsFeedStoryFilter filter) => new()
    {
        Channels = filter.Channels?.Clone(),
        TextSearch = filter.TextSearch,
        SingleSymbolOnly = filter.SingleSymbolOnly,
        AtLeastOneSymbol = filter.AtLeastOneSymbol,
    };

    public static NewsFeedQuoteFilter Clone(this NewsFeedQuoteFilter filter) => new()
    {
        Price = filter.Price?.Clone(),
        Volume = filter.Volume?.Clone(),
        ChangePct = filter.ChangePct?.Clone(),
        ChangeAbs = filter.ChangeAbs?.Clone(),
    };

    public static NewsFeedFundamentalFilter Clone(this NewsFeedFundamentalFilter filter) => new()
    {
        Sector = filter.Sector?.Clone(),
        Industry = filter.Industry?.Clone(),
        Domicile = filter.Domicile?.Clone(),
        SharesFloat = filter.SharesFloat?.Clone(),
        SharesOutstanding = filter.SharesOutstanding?.Clone(),
        FloatPercentage = filter.FloatPercentage?.Clone(),
        MarketCap = filter.MarketCap?.Clone(),
        ShortInterest = filter.ShortInterest?.Clone(),
        ShortInterestRatio = filter.ShortInterestRatio?.Clone(),
        AverageDailyVolume30 = filter.AverageDailyVolume30?.Clone(),
    };

    /// <summary>
    /// Each section is cloned on its own, so a query with only Main and Pagination set yields a
    /// copy with only those two set.
    /// </summary>
    public static NewsFeedPagedQuery Clone(this NewsFeedPagedQuery query) => new NewsFeedPagedQuery
    {
        DateCreated = query.DateCreated?.Clone(),
        Fundamental = query.Fundamental?.Clone(),
        Main = query.Main?.Clone(),
        Options = query.Options?.Clone(),
        Pagination = query.Pagination?.Clone(),
        Quote = query.Quote?.Clone(),
        Story = query.Story?.Clone(),
    };
}
