/*
 * Supplies the static setup for a news feed screen: three feed definitions with their channel
 * names, option lists for the sector, industry, domicile and yes/no pickers, grouped filter view
 * models, and two ready-made presets. The filter view models read and write fields of a
 * NewsFeedPagedQuery through getter and setter lambdas. CreateDefaultQuery builds the baseline
 * query from the Wire feed's id and a copy of its channel list, and CreateSymbolFocusedQuery
 * resets a copied query back toward that baseline. The Apply helpers rewrite part of a query in
 * place and then copy the result into a collection the caller owns. Each Create method returns new
 * query and view model objects, though the filters share the static option lists.
 */
using System.Collections.ObjectModel;
using RalvoLio.Models.News.NewsFeed;
using caltaVan.UI.NewsFeed.Json;
using caltaVan.UI.NewsFeed.ViewModels;

using caltaVan.UI.NewsFeed.Extensions;

using caltaVan.UI.Scanner.Records;

using LongRangeFilterViewModel = caltaVan.UI.NewsFeed.ViewModels.FilterViewModel<long>;
using DecimalRangeFilterViewModel = caltaVan.UI.NewsFeed.ViewModels.FilterViewModel<decimal>;
using StringCollectionFilterViewModel = caltaVan.UI.NewsFeed.ViewModels.FilterViewModelSelector<string>;
using BooleanFilterViewModel = caltaVan.UI.NewsFeed.ViewModels.FilterViewModelSelector<bool>;
using caltaVan.Converters;

namespace caltaVan.UI.NewsFeed;

/// <summary>
/// Holds catalog data and factory methods only; no field or property here is reassigned after type
/// initialization, so its members can be called in any order.
/// </summary>
public static class NewsFeedUtils
{
    /// <summary>
    /// The default feed everywhere in this class: ApplyDefaultFeeds, EnsureFeedsOnQuery,
    /// CreateDefaultQuery and both presets put it into Main.Feeds, and the channel lookups find
    /// their definition by comparing against it.
    /// </summary>
    private const string FeedWireId = "BZ_WIRE"; // "Benzinga wire" — primary tab source.

    /// <summary>
    /// Must stay above DefaultFeedIds, because static initializers run in textual order. If it
    /// moved below, FeedDefinitions would still be null when DefaultFeedIds runs Select on it, and
    /// type initialization would throw. Each definition's Channels are the channel names offered
    /// for that feed, and the first definition's list also seeds Story.Channels in the default
    /// query.
    /// </summary>
    public static readonly IReadOnlyList<FeedDefinition> FeedDefinitions =
    [
        new()
        {
            // Using the constant keeps this Id equal to what First(x => x.Id == FeedWireId) looks
            // for in ApplyDefaultChannels and CreateDefaultQuery. If no definition carried it,
            // First would throw InvalidOperationException.
            Id = FeedWireId,
            Name = "Wire",
            Description = "Real-time Benzinga feed",
            Channels = [
                "After-Hours Center", "Analyst Color", "Analyst Ratings", "Asia", "Asset Sales",
                "Biotech", "Bonds", "Broad U.S. Equity ETFs", "Buybacks", "Cannabis",
                "Commodities", "Contracts", "Cryptocurrency", "Currency ETFs", "Dividends",
                "Downgrades", "Earnings", "Earnings Beats", "Earnings Misses", "Economics",
                "Econ #s", "Education", "Emerging Market ETFs", "Emerging Markets", "Entertainment",
                "Entrepreneurship", "Equities", "ESG", "ETFs", "Eurozone",
                "Events", "Exclusives", "FDA", "Federal Reserve", "Financial Advisors",
                "Financing", "Fintech", "Forex", "Futures", "Gaming",
                "General", "Global", "Government", "Guidance", "Health Care",
                "Hedge Funds", "Hot", "Initiation", "Insider Trades", "Insurance",
                "Interview", "Intraday Update", "IPOs", "Large Cap", "Latin America",
                "Legal", "Long Ideas", "M&A", "Macro Economic Events", "Macro Notification",
                "Management", "Market-Moving Exclusives", "Markets", "Market Summary", "Media",
                "Mid Cap", "Movers", "Movers & Shakers", "New ETFs", "News",
                "Offerings", "Opinion", "Options", "Penny Stocks", "Personal Finance",
                "Politics", "Prediction Markets", "Pre-Market Outlook", "Previews", "Price Target",
                "Private Markets", "Psychology", "Real Estate", "Regulations", "REIT",
                "Reiteration", "Restaurants", "Retail Sales", "Reviews", "Rumors",
                "SEC", "Sector ETFs", "Short Ideas", "Short Sellers", "Signals",
                "Small Business", "Small Cap", "Small Cap Analysis", "Social Media", "SPACE",
                "Specialty ETFs", "Sports", "Sports Betting", "Startups", "Stock Split",
                "Success Stories", "Tech", "Technicals", "Termination", "Topics",
                "Top Stories", "Trading Ideas", "Travel", "Treasuries", "Upgrades",
                "WIIM"
            ]
        },
        new()
        {
            Id = "BZ_PR",
            Name = "Press",
            Description = "News & Wire headlines",
            Channels = [
                "Analyst Ratings", "Biotech", "Bonds", "Commodities", "Contracts",
                "Cryptocurrency", "Dividends", "Earnings", "Economics", "Education",
                "Entertainment", "Events", "Financing", "Fintech", "General",
                "Health Care", "Insurance", "IPOs", "Legal", "M&A",
                "Management", "Markets", "Mutual Funds", "News", "Offerings",
                "Opinion", "Penny Stocks", "Politics", "Press Releases", "Real Estate",
                "Restaurants", "Retail Sales", "Short Sellers", "Small Cap", "Social Media",
                "Sports", "Stock Split", "Travel"
            ]
        },
        new()
        {
            Id = "BZ_SEC",
            Name = "SEC Filings",
            Description = "10-K, 10-Q, Form 4, etc.",
            Channels = [
                "Cryptocurrency", "Markets", "Penny Stocks", "Short Sellers", "Small Cap"
            ]
        }
    ];

    /// <summary>
    /// Turns a nullable long bound into its label. Null, an unset bound, shows "Any"; any other
    /// value goes to NumberHumanizerConverter.ToFinanceHuman with the whole-number pattern "0". It
    /// is the ValueToDisplay of every long range filter in CreateGroupedFilters.
    /// </summary>
    private static string LongFilterToDisplay(long? value) => value == null ? "Any" : NumberHumanizerConverter.ToFinanceHuman(value.Value, "0");
    /// <summary>
    /// Works like LongFilterToDisplay, but for decimal bounds and with the pattern "0.##", which in
    /// .NET custom numeric format allows up to two fraction digits. It serves Float %, Short
    /// Interest Ratio and the decimal quote filters.
    /// </summary>
    private static string DecimalFilterToDisplay(decimal? value) => value == null ? "Any" : NumberHumanizerConverter.ToFinanceHuman(value.Value, "0.##");

    /// <summary>
    /// Options for the two Story yes/no filters. There is no "Any" entry, so these filters always
    /// hold true or false, and their DefaultValue is false.
    /// </summary>
    public static IReadOnlyList<NamedItem<bool>> BooleanNamedItems { get; } =
    [
        new NamedItem<bool>("True", true),
        new NamedItem<bool>("False", false),
    ];

    /// <summary>
    /// Sector choices. Label and value are the same string, except the first entry, whose null
    /// value the Sector setter turns into a null Sector list, the same null that CreateDefaultQuery
    /// uses.
    /// </summary>
    public static IReadOnlyList<NamedItem<string?>> SectorNamedItems { get; } =
    [
        new NamedItem<string?>("Any", null),
        new NamedItem<string?>("Consumer Discretionary", "Consumer Discretionary"),
        new NamedItem<string?>("Consumer Staples", "Consumer Staples"),
        new NamedItem<string?>("Energy", "Energy"),
        new NamedItem<string?>("Finance", "Finance"),
        new NamedItem<string?>("Healthcare", "Healthcare"),
        new NamedItem<string?>("Industrials", "Industrials"),
        new NamedItem<string?>("Materials", "Materials"),
        new NamedItem<string?>("Media", "Media"),
        new NamedItem<string?>("Real Estate", "Real Estate"),
        new NamedItem<string?>("Technology", "Technology"),
        new NamedItem<string?>("Utilities", "Utilities"),
    ];

    /// <summary>
    /// Industry choices, built the same way as SectorNamedItems: "Any" maps to null, and every
    /// other label is also the value written into Fundamental.Industry.
    /// </summary>
    public static IReadOnlyList<NamedItem<string?>> IndustryNamedItems { get; } =
    [
        new NamedItem<string?>("Any", null),
        new NamedItem<string?>("Aerospace & Defense", "Aerospace & Defense"),
        new NamedItem<string?>("Agriculture", "Agriculture"),
        new NamedItem<string?>("Apparel & Luxury", "Apparel & Luxury"),
        new NamedItem<string?>("Asset Management Services", "Asset Management Services"),
        new NamedItem<string?>("Banking", "Banking"),
        new NamedItem<string?>("Beverages - Alcoholic", "Beverages - Alcoholic"),
        new NamedItem<string?>("Beverages - Non-Alcoholic", "Beverages - Non-Alcoholic"),
        new NamedItem<string?>("Biotechnology & Life Sciences", "Biotechnology & Life Sciences"),
        new NamedItem<string?>("Capital Markets", "Capital Markets"),
        new NamedItem<string?>("Chemicals", "Chemicals"),
        new NamedItem<string?>("Construction", "Construction"),
        new NamedItem<string?>("Construction Materials", "Construction Materials"),
        new NamedItem<string?>("Consumer Products - Foods", "Consumer Products - Foods"),
        new NamedItem<string?>("Consumer Products - Healthcare", "Consumer Products - Healthcare"),
        new NamedItem<string?>("Consumer Products - Household & Personal", "Consumer Products - Household & Personal"),
        new NamedItem<string?>("Containers & Packaging", "Containers & Packaging"),
        new NamedItem<string?>("Corporate Services", "Corporate Services"),
        new NamedItem<string?>("Credit Finance", "Credit Finance"),
        new NamedItem<string?>("Diversified Financial Services", "Diversified Financial Services"),
        new NamedItem<string?>("Education", "Education"),
        new NamedItem<string?>("Forestry", "Forestry"),
        new NamedItem<string?>("Fossil Fuels", "Fossil Fuels"),
        new NamedItem<string?>("Hardware & Equipment", "Hardware & Equipment"),
        new NamedItem<string?>("Healthcare Providers & Services", "Healthcare Providers & Services"),
        new NamedItem<string?>("Home and Homeware", "Home and Homeware"),
        new NamedItem<string?>("Hotels, Lodging & Leisure", "Hotels, Lodging & Leisure"),
        new NamedItem<string?>("Independent Power Producers", "Independent Power Producers"),
        new NamedItem<string?>("Industrial Conglomerates", "Industrial Conglomerates"),
        new NamedItem<string?>("Industrial Equipment Distributors", "Industrial Equipment Distributors"),
        new NamedItem<string?>("Industrial Goods", "Industrial Goods"),
        new NamedItem<string?>("Industrial Machinery", "Industrial Machinery"),
        new NamedItem<string?>("Insurance", "Insurance"),
        new NamedItem<string?>("Interactive Multi-Media", "Interactive Multi-Media"),
        new NamedItem<string?>("Medical Diagnostics & Screening", "Medical Diagnostics & Screening"),
        new NamedItem<string?>("Medical Distributors", "Medical Distributors"),
        new NamedItem<string?>("Medical Equipment & Supplies", "Medical Equipment & Supplies"),
        new NamedItem<string?>("Medical Service Plans", "Medical Service Plans"),
        new NamedItem<string?>("Mining", "Mining"),
        new NamedItem<string?>("Mortgage REITs", "Mortgage REITs"),
        new NamedItem<string?>("Other Energy Sources", "Other Energy Sources"),
        new NamedItem<string?>("Personal Services", "Personal Services"),
        new NamedItem<string?>("Pharmaceuticals", "Pharmaceuticals"),
        new NamedItem<string?>("Real Estate", "Real Estate"),
        new NamedItem<string?>("Regulated Utilities", "Regulated Utilities"),
        new NamedItem<string?>("REITs", "REITs"),
        new NamedItem<string?>("Renewable Energy Producers", "Renewable Energy Producers"),
        new NamedItem<string?>("Residential Construction", "Residential Construction"),
        new NamedItem<string?>("Restaurants & Bars", "Restaurants & Bars"),
        new NamedItem<string?>("Retail - Discretionary", "Retail - Discretionary"),
        new NamedItem<string?>("Retailers - Staples", "Retailers - Staples"),
        new NamedItem<string?>("Semiconductors and Equipment", "Semiconductors and Equipment"),
        new NamedItem<string?>("Software & IT Services", "Software & IT Services"),
        new NamedItem<string?>("Steel", "Steel"),
        new NamedItem<string?>("Telecommunications", "Telecommunications"),
        new NamedItem<string?>("Tobacco", "Tobacco"),
        new NamedItem<string?>("Traditional Media", "Traditional Media"),
        new NamedItem<string?>("Transportation", "Transportation"),
        new NamedItem<string?>("Vehicles", "Vehicles"),
        new NamedItem<string?>("Waste Management", "Waste Management"),
    ];

    /// <summary>
    /// Domicile choices as two-letter codes. Label and value are identical, so the picker shows the
    /// code exactly as it is stored in the query; "Any" again maps to null.
    /// </summary>
    public static IReadOnlyList<NamedItem<string?>> DomicileNamedItems { get; } =
    [
        new NamedItem<string?>("Any", null),
        new NamedItem<string?>("AE", "AE"), new NamedItem<string?>("AR", "AR"),
        new NamedItem<string?>("AU", "AU"), new NamedItem<string?>("BE", "BE"),
        new NamedItem<string?>("BM", "BM"), new NamedItem<string?>("BR", "BR"),
        new NamedItem<string?>("CA", "CA"), new NamedItem<string?>("CH", "CH"),
        new NamedItem<string?>("CL", "CL"), new NamedItem<string?>("CN", "CN"),
        new NamedItem<string?>("CO", "CO"), new NamedItem<string?>("DE", "DE"),
        new NamedItem<string?>("DK", "DK"), new NamedItem<string?>("ES", "ES"),
        new NamedItem<string?>("FI", "FI"), new NamedItem<string?>("FR", "FR"),
        new NamedItem<string?>("GB", "GB"), new NamedItem<string?>("GG", "GG"),
        new NamedItem<string?>("GR", "GR"), new NamedItem<string?>("HK", "HK"),
        new NamedItem<string?>("ID", "ID"), new NamedItem<string?>("IE", "IE"),
        new NamedItem<string?>("IL", "IL"), new NamedItem<string?>("IM", "IM"),
        new NamedItem<string?>("IN", "IN"), new NamedItem<string?>("IR", "IR"),
        new NamedItem<string?>("IT", "IT"), new NamedItem<string?>("JE", "JE"),
        new NamedItem<string?>("JP", "JP"), new NamedItem<string?>("KR", "KR"),
        new NamedItem<string?>("KY", "KY"), new NamedItem<string?>("LU", "LU"),
        new NamedItem<string?>("MC", "MC"), new NamedItem<string?>("MX", "MX"),
        new NamedItem<string?>("MY", "MY"), new NamedItem<string?>("NL", "NL"),
        new NamedItem<string?>("NO", "NO"), new NamedItem<string?>("PA", "PA"),
        new NamedItem<string?>("PE", "PE"), new NamedItem<string?>("PH", "PH"),
        new NamedItem<string?>("PR", "PR"), new NamedItem<string?>("SE", "SE"),
        new NamedItem<string?>("SG", "SG"), new NamedItem<string?>("SP", "SP"),
        new NamedItem<string?>("TR", "TR"), new NamedItem<string?>("TW", "TW"),
        new NamedItem<string?>("UK", "UK"), new NamedItem<string?>("US", "US"),
        new NamedItem<string?>("UY", "UY"), new NamedItem<string?>("VG", "VG"),
        new NamedItem<string?>("ZA", "ZA"),
    ];

    /// <summary>Ids of all known feeds.</summary>
    public static IReadOnlyList<string> DefaultFeedIds { get; } =
        FeedDefinitions.Select(f => f.Id).ToList();

    /// <summary>
    /// Builds new filter view models on each call, in the groups Fundamental, Quote and Story, so
    /// each caller edits its own instances; only the Items option lists are shared. Each filter
    /// reads and writes one query field through its Getter and Setter lambdas. The DisplayName
    /// strings are what presets list in SelectedFilterNames.
    /// </summary>
    public static IReadOnlyList<GroupedFilters> CreateGroupedFilters() => [
        new GroupedFilters("Fundamental") {
            // "Shares" edits SharesFloat, the field the presets split on, while SharesOutstanding
            // has its own entry. The three list filters read only the first element of the query's
            // list, and a null Fundamental or list reads as null ("Any"). Setting a value replaces
            // the list with a one-item list, or with null for "Any". For example, Sector
            // ["Energy","Utilities"] shows as Energy, and choosing Finance stores ["Finance"].
            Filters = [
                new LongRangeFilterViewModel { DisplayName = "Shares", Getter = x => x.Fundamental.SharesFloat, Setter = (x,v) => x.Fundamental.SharesFloat = v, ValueToDisplay = LongFilterToDisplay },
                new LongRangeFilterViewModel { DisplayName = "Shares Outstanding", Getter = x => x.Fundamental.SharesOutstanding, Setter = (x,v) => x.Fundamental.SharesOutstanding = v, ValueToDisplay = LongFilterToDisplay },
                new DecimalRangeFilterViewModel { DisplayName = "Float %", Getter = x => x.Fundamental.FloatPercentage, Setter = (x,v) => x.Fundamental.FloatPercentage = v, ValueToDisplay = DecimalFilterToDisplay },
                new LongRangeFilterViewModel { DisplayName = "Market Cap", Getter = x => x.Fundamental.MarketCap, Setter = (x,v) => x.Fundamental.MarketCap = v, ValueToDisplay = LongFilterToDisplay },
                new LongRangeFilterViewModel { DisplayName = "Short Interest", Getter = x => x.Fundamental.ShortInterest, Setter = (x,v) => x.Fundamental.ShortInterest = v, ValueToDisplay = LongFilterToDisplay },
                new DecimalRangeFilterViewModel { DisplayName = "Short Interest Ratio", Getter = x => x.Fundamental.ShortInterestRatio, Setter = (x,v) => x.Fundamental.ShortInterestRatio = v, ValueToDisplay = DecimalFilterToDisplay },
                new LongRangeFilterViewModel { DisplayName = "Volume 30 days avg", Getter = x => x.Fundamental.AverageDailyVolume30, Setter = (x,v) => x.Fundamental.AverageDailyVolume30 = v, ValueToDisplay = LongFilterToDisplay },
                new StringCollectionFilterViewModel { DisplayName = "Sector", Items = SectorNamedItems, Getter = x => x.Fundamental?.Sector?.FirstOrDefault(), Setter = (x,v) => x.Fundamental.Sector = (v == null ? null : [v]), DefaultValue = null },
                new StringCollectionFilterViewModel { DisplayName = "Industry", Items = IndustryNamedItems, Getter = x => x.Fundamental?.Industry?.FirstOrDefault(), Setter = (x,v) => x.Fundamental.Industry = (v == null ? null : [v]), DefaultValue = null },
                new StringCollectionFilterViewModel { DisplayName = "Domicile", Items = DomicileNamedItems, Getter = x => x.Fundamental?.Domicile?.FirstOrDefault(), Setter = (x,v) => x.Fundamental.Domicile = (v == null ? null : [v]), DefaultValue = null },
            ]
        },
        new GroupedFilters("Quote") {
            Filters = [
                new DecimalRangeFilterViewModel { DisplayName = "Change", Getter = x => x.Quote.ChangeAbs, Setter = (x,v) => x.Quote.ChangeAbs = v, ValueToDisplay = DecimalFilterToDisplay },
                new DecimalRangeFilterViewModel { DisplayName = "Change %", Getter = x => x.Quote.ChangePct, Setter = (x,v) => x.Quote.ChangePct = v, ValueToDisplay = DecimalFilterToDisplay },
                new DecimalRangeFilterViewModel { DisplayName = "Price", Getter = x => x.Quote.Price, Setter = (x,v) => x.Quote.Price = v, ValueToDisplay = DecimalFilterToDisplay },
                new LongRangeFilterViewModel { DisplayName = "Volume", Getter = x => x.Quote.Volume, Setter = (x,v) => x.Quote.Volume = v, ValueToDisplay = LongFilterToDisplay },
            ]
        },
        new GroupedFilters("Story") {
            Filters = [
                new BooleanFilterViewModel { DisplayName = "Require Ticker", Items = BooleanNamedItems, Getter = x => x.Story.AtLeastOneSymbol, Setter = (x,v) => x.Story.AtLeastOneSymbol = v, DefaultValue = false },
                new BooleanFilterViewModel { DisplayName = "Single-symbol only", Items = BooleanNamedItems, Getter = x => x.Story.SingleSymbolOnly, Setter = (x,v) => x.Story.SingleSymbolOnly = v, DefaultValue = false },
            ]
        }
    ];

    /// <summary>
    /// Builds new preset objects on each call. Within one call, both presets point at the same
    /// channels list instance. Editing Story.Channels in place through one preset's query therefore
    /// also changes the other, unless the list is replaced rather than mutated.
    /// </summary>
    public static IReadOnlyList<Preset> CreateDefaultPresets()
    {
        // An int that is converted implicitly to decimal when it is assigned to the Price range
        // bounds. It becomes 20m both as Max for the small preset and as Min for the large one.
        var priceBoundary = 20;
        // The same channel names, in the same order, as the Wire definition's Channels. It is a
        // separate List, so changing it never touches FeedDefinitions.
        var channels = new List<string>
        {
            "After-Hours Center",
            "Analyst Color",
            "Analyst Ratings",
            "Asia",
            "Asset Sales",
            "Biotech",
            "Bonds",
            "Broad U.S. Equity ETFs",
            "Buybacks",
            "Cannabis",
            "Commodities",
            "Contracts",
            "Cryptocurrency",
            "Currency ETFs",
            "Dividends",
            "Downgrades",
            "Earnings",
            "Earnings Beats",
            "Earnings Misses",
            "Economics",
            "Econ #s",
            "Education",
            "Emerging Market ETFs",
            "Emerging Markets",
            "Entertainment",
            "Entrepreneurship",
            "Equities",
            "ESG",
            "ETFs",
            "Eurozone",
            "Events",
            "Exclusives",
            "FDA",
            "Federal Reserve",
            "Financial Advisors",
            "Financing",
            "Fintech",
            "Forex",
            "Futures",
            "Gaming",
            "General",
            "Global",
            "Government",
            "Guidance",
            "Health Care",
            "Hedge Funds",
            "Hot",
            "Initiation",
            "Insider Trades",
            "Insurance",
            "Interview",
            "Intraday Update",
            "IPOs",
            "Large Cap",
            "Latin America",
            "Legal",
            "Long Ideas",
            "M&A",
            "Macro Economic Events",
            "Macro Notification",
            "Management",
            "Market-Moving Exclusives",
            "Markets",
            "Market Summary",
            "Media",
            "Mid Cap",
            "Movers",
            "Movers & Shakers",
            "New ETFs",
            "News",
            "Offerings",
            "Opinion",
            "Options",
            "Penny Stocks",
            "Personal Finance",
            "Politics",
            "Prediction Markets",
            "Pre-Market Outlook",
            "Previews",
            "Price Target",
            "Private Markets",
            "Psychology",
            "Real Estate",
            "Regulations",
            "REIT",
            "Reiteration",
            "Restaurants",
            "Retail Sales",
            "Reviews",
            "Rumors",
            "SEC",
            "Sector ETFs",
            "Short Ideas",
            "Short Sellers",
            "Signals",
            "Small Business",
            "Small Cap",
            "Small Cap Analysis",
            "Social Media",
            "SPACE",
            "Specialty ETFs",
            "Sports",
            "Sports Betting",
            "Startups",
            "Stock Split",
            "Success Stories",
            "Tech",
            "Technicals",
            "Termination",
            "Topics",
            "Top Stories",
            "Trading Ideas",
            "Travel",
            "Treasuries",
            "Upgrades",
            "WIIM"
        };
        // The two presets split on the same values: SharesFloat at 500000000 (Max for small, Min
        // for large) and Price at priceBoundary. Apart from that, both queries match CreateDefaultQuery
        // except that AtLeastOneSymbol is set to true.
        Preset[] presets = [
            new()
            {
                // For example, a story with at least one ticker whose float is 300000000 shares
                // and whose price is 8 falls inside this preset's SharesFloat and Price bounds and
                // outside the large cap ones. The SelectedFilterNames are the DisplayNames of the
                // three filters whose fields these presets set away from the default query.
                Name = "Small Cap News",
                SelectedFilterNames = ["Price", "Shares", "Require Ticker"],
                Query = new NewsFeedPagedQuery {
                    DateCreated = new RangeFilter<DateTimeOffset> { Min = null, Max = null },
                    Fundamental = new NewsFeedFundamentalFilter { Sector = null, Industry = null, Domicile = null, SharesFloat = new RangeFilter<long> { Min = null, Max = 500000000}, SharesOutstanding = null, FloatPercentage = null, MarketCap = null, ShortInterest = null, ShortInterestRatio = null, AverageDailyVolume30 = null },
                    Main = new NewsFeedMainFilter { Feeds = [FeedWireId], Symbols = [] },
                    Options = new NewsFeedPagedOptionsFilter { IncludeArchived = true, IncludeBody = true },
                    Pagination = new PaginationFilter {Page = 1, Size = 25, Sort = NewsQuerySortType.Newest},
                    Quote = new NewsFeedQuoteFilter { ChangeAbs = null, ChangePct = null, Price = new RangeFilter<decimal> { Min = null, Max = priceBoundary }, Volume = null },
                    Story = new NewsFeedStoryFilter { Channels = channels, SingleSymbolOnly = false, TextSearch = string.Empty, AtLeastOneSymbol = true }
                }
            },
            new()
            {
                Name = "Large Cap News",
                SelectedFilterNames = ["Price", "Shares", "Require Ticker"],
                Query = new NewsFeedPagedQuery {
                    DateCreated = new RangeFilter<DateTimeOffset> { Min = null, Max = null },
                    Fundamental = new NewsFeedFundamentalFilter { Sector = null, Industry = null, Domicile = null, SharesFloat = new RangeFilter<long> { Min = 500000000, Max = null}, SharesOutstanding = null, FloatPercentage = null, MarketCap = null, ShortInterest = null, ShortInterestRatio = null, AverageDailyVolume30 = null },
                    Main = new NewsFeedMainFilter { Feeds = [FeedWireId], Symbols = [] },
                    Options = new NewsFeedPagedOptionsFilter { IncludeArchived = true, IncludeBody = true },
                    Pagination = new PaginationFilter {Page = 1, Size = 25, Sort = NewsQuerySortType.Newest},
                    Quote = new NewsFeedQuoteFilter { ChangeAbs = null, ChangePct = null, Price = new RangeFilter<decimal> { Min = priceBoundary, Max = null }, Volume = null },
                    Story = new NewsFeedStoryFilter { Channels = channels, SingleSymbolOnly = false, TextSearch = string.Empty, AtLeastOneSymbol = true }
                }
            }
        ];

        // The array goes back as IReadOnlyList, so callers cannot add presets through it. A new
        // array per call keeps one caller's edits out of another call's results.
        return presets;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    public static string MapNaming(string name) => name;

    /// <summary>
    /// A null name becomes "New preset". An empty string is not null, so it passes through as the
    /// name.
    /// </summary>
    public static PresetViewModel CreateDefaultPreset(string? name = null) => new PresetViewModel(name ?? "New preset");

    /// <summary>
    /// Replaces Main.Feeds with the Wire id alone, whatever it held before, and then rewrites feeds
    /// to match.
    /// </summary>
    public static void ApplyDefaultFeeds(NewsFeedPagedQuery query, ICollection<string> feeds)
    {
        // A query without Main gets an empty one first, so the assignment below cannot hit a null.
        query.Main ??= new NewsFeedMainFilter();
        query.Main.Feeds = [FeedWireId]; // Apply default feed selection: wire
        // Clearing first leaves feeds holding exactly the query's entries, here one id; without
        // it, the id would be appended to whatever the caller already had.
        feeds.Clear();
        // Reads back from query.Main.Feeds instead of using FeedWireId, so feeds mirrors whatever
        // the query ends up holding.
        foreach (var feed in query.Main.Feeds)
            feeds.Add(feed);
    }

    /// <summary>
    /// Ensures query.Main.Feeds is non-empty; returns true when the default feed was applied.
    /// </summary>
    public static bool EnsureFeedsOnQuery(NewsFeedPagedQuery query)
    {
        // Creates Main when it is missing, so the check and assignment below never dereference
        // null.
        query.Main ??= new NewsFeedMainFilter();
        // The property pattern fails both for a null list and for a list with Count 0, so both
        // cases fall through to the default. A query holding ["BZ_PR"] returns false and is left
        // untouched.
        if (query.Main.Feeds is { Count: > 0 })
            return false;
        // Assigns a new one-item list. An existing empty list is replaced rather than added to.
        query.Main.Feeds = [FeedWireId];
        return true;
    }

    /// <summary>
    /// Resets Story.Channels to the Wire feed's full channel list and mirrors it into channels. The
    /// collection is cleared first, so it ends with exactly those names.
    /// </summary>
    public static void ApplyDefaultChannels(NewsFeedPagedQuery query, ObservableCollection<string> channels)
    {
        // A query without Story gets an empty one, so the assignment below cannot throw.
        query.Story ??= new NewsFeedStoryFilter();
        // ToList gives the query its own List, so later edits to the query's channels cannot alter
        // the shared FeedDefinitions entry.
        query.Story.Channels = FeedDefinitions.First(x => x.Id == FeedWireId).Channels.ToList(); // Apply default channels: Wire
        // ObservableCollection raises a reset notification for Clear and one add notification per
        // channel in the loop below.
        channels.Clear();
        foreach (var channel in query.Story.Channels)
            channels.Add(channel);
    }

    /// <summary>
    /// Copies source and then resets all fundamental and quote bounds and the two Story symbol
    /// flags to the default query's values. Main.Symbols is set to the given symbols. Feeds,
    /// channels, text search, dates, options and paging are not reassigned here, so they come from
    /// the copy of source.
    /// </summary>
    public static NewsFeedPagedQuery CreateSymbolFocusedQuery(
        NewsFeedPagedQuery source,
        IReadOnlyList<string> symbols)
    {
        // Built only to supply default sub-filters and flag values; it is not returned.
        var defaultQuery = CreateDefaultQuery();
        // Fields that are not reassigned below keep whatever this copy of source holds.
        var output = source.Clone();

        // The sub-filters are cloned from defaultQuery instead of taken as they are. The ?. would
        // carry a null default sub-filter over as null instead of throwing.
        output.Fundamental = defaultQuery.Fundamental?.Clone();
        output.Quote = defaultQuery.Quote?.Clone();
        // A copy without Story gets an empty one, so the two flag assignments below cannot throw.
        // An existing Story keeps its channels and text search.
        output.Story ??= new NewsFeedStoryFilter();
        // SingleSymbolOnly becomes false. On the next line, AtLeastOneSymbol takes whatever value
        // CreateDefaultQuery leaves it with, because that method never sets it.
        output.Story.SingleSymbolOnly = defaultQuery.Story.SingleSymbolOnly;
        output.Story.AtLeastOneSymbol = defaultQuery.Story.AtLeastOneSymbol;
        (output.Main ??= new NewsFeedMainFilter()).Symbols = symbols.ToList();

        // For example, symbols ["AAPL"] applied to a query with Price Max 20 give a query with a
        // null Price, Symbols ["AAPL"] and the source's channels.
        return output;
    }

    /// <summary>
    /// The baseline query has no date, fundamental or quote bounds, only the Wire feed, no symbols,
    /// archived items and bodies included, and page 1 of size 25 sorted newest first. Story gets
    /// the Wire feed's full channel list and an empty text search. AtLeastOneSymbol is not set, so
    /// it keeps NewsFeedStoryFilter's own initial value. Every call builds new objects, including a
    /// new channel List, so callers may edit the result freely.
    /// </summary>
    public static NewsFeedPagedQuery CreateDefaultQuery() => new()
    {
        DateCreated = new RangeFilter<DateTimeOffset> { Min = null, Max = null },
        Fundamental = new NewsFeedFundamentalFilter { Sector = null, Industry = null, Domicile = null, SharesFloat = null, SharesOutstanding = null, FloatPercentage = null, MarketCap = null, ShortInterest = null, ShortInterestRatio = null, AverageDailyVolume30 = null },
        Main = new NewsFeedMainFilter { Feeds = [FeedWireId], Symbols = [] },
        Options = new NewsFeedPagedOptionsFilter { IncludeArchived = true, IncludeBody = true },
        Pagination = new PaginationFilter { Page = 1, Size = 25, Sort = NewsQuerySortType.Newest },
        Quote = new NewsFeedQuoteFilter { ChangeAbs = null, ChangePct = null, Price = null, Volume = null },
        Story = new NewsFeedStoryFilter
        {
            Channels = FeedDefinitions.First(x => x.Id == FeedWireId).Channels.ToList(), // "Apply default channels: Wire"
            SingleSymbolOnly = false, TextSearch = string.Empty,
        }
    };
}
