namespace caltaVan.SettingsUtilityTools;

/// <summary>
/// Window kinds as the toolbar and saved layouts name them; the name is also an alias that opens
/// the window through the component registries.
/// </summary>
public enum TypeWindows
{
    AlarmManager,
    AlarmManagerWpf,
    AlgoOrdersForm,
    AppDiagnostics,
    Charts,
    ChartsWpf,
    Clock,
    ConditionalOrdersForm,
    ConditionalOrdersWpf,
    ConnectionInfo,
    Halts,
    HiLowTicker,
    HiLowTickerWPF,
    HotKeysConfiguration,
    InstrumentFundamentalsComponent,
    LevelII,
    LiveChat,
    MarketWatch,
    MicrostructureFeed,
    NewOrderTicket,
    NewsFeed,
    OptionChain,
    OrderEntry,
    OrderHistoryWpf,
    PortfolioWatch,
    ScannerComponent,
    ShortLocate,
    ShortLocateWpf,
    SimpleTicket,
    SymbolSearch,
    SystemMessages,
    TimeSales,
    TopList,
    TopTen,
    WatchList,
}
