/*
 * Plain data shapes for a paged news feed: NewsFeedPagedQuery gathers optional filter sections
 * plus paging, and NewsFeedStory is the shape of each returned story. The numeric and date bounds
 * all reuse the generic RangeFilter, so one bound type covers decimal, long and DateTimeOffset
 * values. The types hold no logic beyond the equality the RangeFilter record generates.
 */
using System;
using System.Collections.Generic;

namespace RalvoLio.Models.News.NewsFeed
{
    /// <summary>
    /// A news feed query: each section narrows the stories; a null section (or a null bound or
    /// list inside one) sets no condition.
    /// </summary>
    public class NewsFeedPagedQuery
    {
        /// <summary>
        /// DateTimeOffset equality compares UTC instants, so two date ranges whose bounds name the
        /// same moment under different offsets count as equal.
        /// </summary>
        public RangeFilter<DateTimeOffset> DateCreated { get; set; }
        public NewsFeedFundamentalFilter Fundamental { get; set; }
        public NewsFeedMainFilter Main { get; set; }
        public NewsFeedPagedOptionsFilter Options { get; set; }
        public PaginationFilter Pagination { get; set; }
        public NewsFeedQuoteFilter Quote { get; set; }
        public NewsFeedStoryFilter Story { get; set; }
    }

    /// <summary>
    /// An inclusive range; a null bound is open. Two ranges are equal when both bounds are, so a
    /// filter can tell whether a query changed.
    /// </summary>
    public record RangeFilter<T> where T : struct
    {
        /// <summary>
        /// The struct constraint makes T? a Nullable&lt;T&gt;, which is what lets a bound of any
        /// numeric or date type be left null.
        /// </summary>
        public T? Min { get; set; }
        public T? Max { get; set; }
    }

    public enum NewsQuerySortType
    {
        /// <summary>
        /// Newest is the zero value, so a PaginationFilter whose Sort is never set sorts as Newest.
        /// </summary>
        Newest,
        Desc,
        CreatedDesc,
    }

    public class PaginationFilter
    {
        public int Page { get; set; }
        public int Size { get; set; }
        public NewsQuerySortType Sort { get; set; }
    }

    public class NewsFeedPagedOptionsFilter
    {
        /// <summary>
        /// Both flags are false unless set, so a freshly made options section turns neither on.
        /// </summary>
        public bool IncludeArchived { get; set; }
        public bool IncludeBody { get; set; }
    }

    public class NewsFeedMainFilter
    {
        public ICollection<string> Feeds { get; set; }
        public ICollection<string> Symbols { get; set; }
    }

    public class NewsFeedStoryFilter
    {
        public ICollection<string> Channels { get; set; }
        public string TextSearch { get; set; }
        public bool SingleSymbolOnly { get; set; }
        public bool AtLeastOneSymbol { get; set; }
    }

    public class NewsFeedQuoteFilter
    {
        /// <summary>
        /// The type argument follows each field: prices and changes are decimal, while Volume is
        /// long.
        /// </summary>
        public RangeFilter<decimal> Price { get; set; }
        public RangeFilter<long> Volume { get; set; }
        public RangeFilter<decimal> ChangePct { get; set; }
        public RangeFilter<decimal> ChangeAbs { get; set; }
    }

    public class NewsFeedFundamentalFilter
    {
        public ICollection<string> Sector { get; set; }
        public ICollection<string> Industry { get; set; }
        public ICollection<string> Domicile { get; set; }
        public RangeFilter<long> SharesFloat { get; set; }
        public RangeFilter<long> SharesOutstanding { get; set; }
        public RangeFilter<decimal> FloatPercentage { get; set; }
        public RangeFilter<long> MarketCap { get; set; }
        public RangeFilter<long> ShortInterest { get; set; }
        public RangeFilter<decimal> ShortInterestRatio { get; set; }
        public RangeFilter<long> AverageDailyVolume30 { get; set; }
    }

    /// <summary>
    /// One story of the news feed, keyed by Id.
    /// </summary>
    public class NewsFeedStory
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Teaser { get; set; }
        public string Body { get; set; }
        public string BodyType { get; set; }
        public string Feed { get; set; }
        /// <summary>
        /// Created and Updated are DateTimeOffset, the same type as the query's DateCreated bounds.
        /// </summary>
        public DateTimeOffset Created { get; set; }
        public DateTimeOffset Updated { get; set; }
        public ICollection<string> Channels { get; set; }
        public ICollection<string> Symbols { get; set; }
        public string ImageUrl { get; set; }
        public string SourceLink { get; set; }
    }
}
