namespace caltaVan.UIFramework;

/// <summary>
/// Values are grouped in numeric ranges by menu area; gaps between ranges leave room for new
/// members.
/// </summary>
public enum GeneralAppAction
{
  /// <summary>
  /// 100 to 125 open new windows; the trailing comments name the context each window takes.
  /// </summary>
  NewChart = 100,                 // Chart for Market Monitor sector symbols, Chart for Live Strategy headline symbol, Chart for performance graph strategy symbol, active symbol chart

  NewTimeAndSales = 101,          // Time And Sales for Market Monitor sector symbols, Time And Sales for Live Strategy headline symbol, Time And Sales for performance graph strategy symbol

  NewMarketDepth = 102,           // Market Depth for Market Monitor sector symbols, Market Depth for Live Strategy headline symbol

  NewWatchList = 103,             // active symbol WatchList
  NewMarketClock = 104,           // active symbol Market Clock 
  NewStrategyStudio = 105,        // active symbol Strategy Studio 
  NewAlgorithmStudio = 106,       // active symbol Algorithm Studio 
  NewGridScheduler = 107,         // active symbol Grid Scheduler 

  NewPortfolioAnalysis = 108,     // active account Portfolio Analysis  
  NewPerformanceCompare = 109,    // Performance Compare                                        

  NewOvernightSimulation = 110,   // active symbol Overnight Simulation 
  NewDataMining = 111,            // active symbol Data Mining 
  NewDataMiningValuesGenerator = 112, // active symbol Data Mining Values Generator
  NewLiveStrategy = 113,          // active symbol Live Strategy 

  NewOrderEntry = 114,            // active symbol Order Entry
  NewNewOrderEntry = 115,         // active symbol New Order Entry (old NOE): active symbol and active account
  NewOrdersHistory = 116,         // active symbol and active account Order History
  NewOrdersPending = 117,         // active symbol and active account Orders Pending

  NewPortfolio = 118,             // active account "Portfolio"
  NewLiveStrategiesControl = 119, // active account
  NewExecutions = 120,            // active symbol and active account "Executions"
  NewSlippageReport = 121,        // active account
  NewMarketStats = 122,           // MarketStats control
  NewOMS = 123,                   // active symbol and active account "OMS" (old NOE)
  NewAggregatedPL = 124,          // active account "AggregatedPL"
  NewConnections = 125,           // Connections Window

  /// <summary>
  /// 180 to 184 are data connection and data store commands.
  /// </summary>
  DataLogin = 180,
  DataDisconnect = 181,
  DataDownloader = 182,
  DataManager = 183,
  DataRefreshDataStore = 184,

  /// <summary>
  /// 200 to 206 are file commands; printing starts at 280.
  /// </summary>
  FileNew = 200,
  FileOpen = 201,
  FileSave = 202,
  FileSaveAs = 203,
  FileClose = 204,
  FileCloseAll = 205,
  FileExit = 206,

  FilePrint = 280,
  FilePageSetup = 281,
  FilePrintPreview = 282,

  /// <summary>
  /// 300 to 339 are edit commands, text-editing actions included.
  /// </summary>
  EditCut = 300,
  EditCutAndAppend = 301,
  EditCopy = 302,
  EditCopyAndAppend = 303,
  EditPaste = 304,
  EditStrategyDeleteNode = 305,
  EditDelete = 306,
  EditUndo = 307,
  EditRedo = 308,
  EditIndent = 309,
  EditOutdent = 310,
  EditSearchFindReplace = 311,

  EditConvertTabsToSpaces = 312,
  EditConvertSpacesToTabs = 313,
  EditTabifySelectedLines = 314,
  EditUntabifySelectedLines = 315,
  EditCommentSelection = 316,
  EditUncommentSelection = 317,
  EditMakeLowercase = 318,
  EditMakeUppercase = 319,
  EditToggleCase = 320,
  EditCapitalize = 321,
  EditDeleteHorizontalWhitespace = 322,
  EditTrimTrailingWhitespace = 323,
  EditDeleteLine = 324,
  EditDuplicateLine = 325,
  EditDeleteBlankLines = 326,
  EditTransposeLines = 327,
  EditTransposeWords = 328,
  EditTransposeCharacters = 329,
  EditToggleBookmark = 330,
  EditEnableBookmark = 331,
  EditNextBookmark = 332,
  EditPreviousBookmark = 333,
  EditClearBookmarks = 334,
  EditInsertFile = 335,
  EditListMembers = 336,
  EditParameterInfo = 337,
  EditQuickInfo = 338,
  EditCompleteWord = 339,

  /// <summary>
  /// 450 to 455 control code outlining.
  /// </summary>
  OutliningHideSelection = 450,
  OutliningToggleOutliningExpansion = 451,
  OutliningToggleAllOutlining = 452,
  OutliningStopOutlining = 453,
  OutliningStopHidingCurrent = 454,
  OutliningStartAutomaticOutlining = 455,

  /// <summary>
  /// 500 to 504 operate on strategy files.
  /// </summary>
  FileStrategyNew = 500,
  FileStrategyOpen = 501,
  FileStrategySave = 502,
  FileStrategySaveAs = 503,
  FileStrategyCompare = 504,

  HelpFile = 550,
  HelpTutorials = 551,

  /// <summary>
  /// 600 and 601 are strategy views; 602 to 618 show dockable panels.
  /// </summary>
  ViewStrategyEvaluations = 600,
  ViewStrategyValuesViewerCharts = 601,

  ViewPanelStrategyTree = 602,
  ViewPanelFileExplorer = 603,
  ViewPanelAttributes = 604,
  ViewPanelObjectProperties = 605,
  ViewPanelAddObjects = 606,
  ViewPanelTemplates = 607,
  ViewPanelFindHighlights = 608,
  ViewPanelBacktesting = 609,
  ViewPanelBacktestTrades = 610,
  ViewPanelEquityCurves = 611,
  ViewPanelOutputWindow = 612,
  ViewPanelSecurities = 613,
  ViewPanelTradedSecurities = 614,
  ViewPanelAddToGrid = 615,
  ViewPanelValuesViewer = 616,
  ViewPanelAutoValuesViewer = 617,
  ViewPanelOutputsViewer = 618,

  /// <summary>
  /// 700 to 706 are editor tools; 800 to 802 are general utilities.
  /// </summary>
  ToolsHighlightingStyleEditor = 700,
  ToolsMacrosCancel = 701,
  ToolsMacrosPause = 702,
  ToolsMacrosRecord = 703,
  ToolsMacrosRun = 704,
  ToolsTextStatistics = 705,
  ToolsSpellCheck = 706,

  ToolsCalculator = 800,
  ToolsNotepad = 801,
  ToolsCompareVersions = 802,

  /// <summary>
  /// 1000 to 1009 set backtest runs; 1100 to 1117 control playback.
  /// </summary>
  BacktestRun = 1000,
  BacktestAutoRun = 1001,
  BacktestStartDate = 1002,
  BacktestEndDate = 1003,
  BacktestRunDate = 1004,
  BacktestInterval = 1005,
  BacktestReference = 1006,
  BacktestResultsToKeep = 1007,
  BacktestCompareStrategy = 1008,
  BacktestCompareResults = 1009,

  BacktestPlay = 1100,
  BacktestPause = 1101,
  BacktestPlaySkipping = 1102,
  BacktestStop = 1103,
  BacktestSkip1Bar = 1104,
  BacktestSkip1Secs = 1105,
  BacktestSkip5Secs = 1106,
  BacktestSkip15Secs = 1107,
  BacktestSkip1Min = 1108,
  BacktestSkip3Min = 1109,
  BacktestSkip5Min = 1110,
  BacktestSkip10Min = 1111,
  BacktestSkip15Min = 1112,
  BacktestSkip20Min = 1113,
  BacktestSkip30Min = 1114,
  BacktestSkip1Hour = 1115,
  BacktestSkipToTime = 1116,
  BacktestQuickTestChangeTime = 1117,

  /// <summary>
  /// 1300 to 1303 are backtest debugging options.
  /// </summary>
  BacktestDebugSymbol = 1300,
  BacktestDebugOnlyEvalSymbol = 1301,
  BacktestDebugPauseAtTrade = 1302,
  BacktestDebugResetStats = 1303,

  /// <summary>
  /// 1500 to 1505 set grid strategy jobs; 1550 to 1561 control the grid queue.
  /// </summary>
  GridStrategyJobID = 1500,
  GridStrategyInterval = 1501,
  GridStrategyPriority = 1502,
  GridStrategySymbols = 1503,
  GridStrategyAdd = 1504,
  GridStrategyComment = 1505,

  GridAddBacktestJob = 1550,
  GridAddBacktests = 1551,
  GridPause = 1552,
  GridResume = 1553,
  GridCancel = 1554,
  GridDelete = 1555,
  GridReset = 1556,
  GridStart = 1557,
  GridReRun = 1558,
  GridForceUpdate = 1559,
  GridDeleteHolidays = 1560,
  GridSaveStats = 1561,

  /// <summary>
  /// 2000 and 2001 are application-wide settings.
  /// </summary>
  GlobalEnableStrategyPerformance = 2000,
  GlobalShowOptions = 2001,

  /// <summary>
  /// 2500 to 2511 handle workspaces and window layout.
  /// </summary>
  WorkspaceNew = 2500,
  WorkspaceOpen = 2501,
  WorkspaceSave = 2502,
  WorkspaceSaveAs = 2503,
  WindowList = 2504,
  WindowLinks = 2505,
  WindowShowTitleBar = 2506,
  WindowShowToolbar = 2507,
  WindowNoSplits = 2508,
  WindowSplitFourWay = 2509,
  WindowSplitHorizontally = 2510,
  WindowSplitVertically = 2511,

  /// <summary>
  /// 3000 to 3010 are chart interaction commands.
  /// </summary>
  ChartSelectMode = 3000,
  ChartPanningMode = 3001,
  ChartCrossHair = 3002,
  ChartZoomIn = 3003,
  ChartZoomOut = 3004,
  ChartIndicators = 3005,
  ChartDrawingObjects = 3006,
  ChartSelectObject = 3007,
  ChartColorProfiles = 3008,
  ChartChartStyles = 3009,
  ChartRecalcIndicators = 3010,

  /// <summary>
  /// ShowProperties continues the numbering at 3011, after the chart commands.
  /// </summary>
  ShowProperties = 3011,
}
