namespace caltaVan.SettingsUtilityTools;

/// <summary>
/// Kind of a window. Its name is the window's component id and the key its settings and layout
/// entries are stored under, so a rename changes where they are found. None (0) is no kind.
/// </summary>
public enum FormTypeEnum
{
    None = 0,
    /// <summary>The main window; its entry in a layout file carries the application-wide preferences.</summary>
    MainForm,
    AlarmManagerForm,
    AlarmManagerWpf,
    AlgoOrdersForm,
    AppDiagnostics,
    ChartsWpfForm,
    ClockForm,
    ClosedPositionsForm,
    ConditionalOrdersForm,
    ConditionalOrdersWpf,
    ConnectionInfo,
    CybeVio,
    HaltsForm,
    HiLowTickerForm,
    HiLowTickerWPF,
    HotKeysForm,
    InstrumentFundamentals,
    LevelIIForm,
    LiveChat,
    MarketWatch,
    MicrostructureFeed,
    NewOrderTicket,
    NewsFeed,
    OpenOrdersForm,
    OpenPositionsForm,
    OptionChain,
    OrderHistoryForm,
    OrderHistoryWpf,
    PortalEmbeddedBrowser,
    PortfolioWatch,
    ProfitAnalysis,
    Scanner,
    ShortListForm,
    ShortLocateWpf,
    SimpleOrderEntry,
    SimpleTicket,
    StrikeSliders,
    SymbolSearchForm,
    SystemMessagesForm,
    TestControls,
    TimeSalesForm,
    TopList,
    TopTenForm,
    TradeAggregatorForm,
    WatchList,
    /// <summary>The News window (the news service's headlines); appended, so the members above keep their values.</summary>
    NewsForm,
}
