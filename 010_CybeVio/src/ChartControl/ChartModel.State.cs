/*
 * Holds the chart model's working state: the bands, securities and objects it draws, its trades
 * and orders, the visible index range, update counters and locks, the drawing and selection mode,
 * the price highlight and side labels, and a cache of P&L text under its own reader-writer lock.
 * Many view properties read through the attached Control and fall back to a neutral value (false,
 * zero, an empty point, the default cursor) while no control is set. This lets the model be
 * queried before a control exists. Setters that forward to Control do nothing while it is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Interfaces;
using CybeVio.Services;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// The chart model's own state that the other ChartModel files read and write: the bands and
    /// securities it holds, the visible range, the manipulation in progress, the trades, the
    /// drawing mode, and the events it raises.
    /// </summary>
    public partial class ChartModel
    {
        #region Fields

        private ChartManipulationData _manipulationData = new ChartManipulationData();
        /// <summary>
        /// Starts as ChartVector.Empty, so reading it before any manipulation is recorded gives the
        /// empty vector rather than a default struct value.
        /// </summary>
        private ChartVector _deltaSinceLastIgnoredManipulation = ChartVector.Empty;
        private bool _adjustChartAfterManipulations;

        private List<ChartTrade> _trades = new List<ChartTrade>();
        /// <summary>
        /// Null while no trade carries a temporary price; otherwise it holds the trade together
        /// with the price held for it.
        /// </summary>
        private (ChartTrade tr, double tmpPrice)? _tradeWithTempPrice;
        private bool _preventTradesDrawing;
        /// <summary>
        /// Readonly, so the same ChartTakenAreas instance lasts for the model's lifetime; only its
        /// contents can change.
        /// </summary>
        private readonly ChartTakenAreas _rectangles = new ChartTakenAreas();

        private string _symbol = string.Empty;
        private Sessions.Period _period = Sessions.Period.Daily;
        private int _interval = 1;
        private ChartType _chartType;
        private double _price;
        private List<IPositionOnChart> _positions;

        private ChartProfile _profile;
        private int _bandAxisMargin;
        private ChartScaleMode m_ChartScaleMode;

        private int m_Range;
        private int m_FirstVisibleIndex;
        private int m_LastVisibleIndex;
        /// <summary>
        /// Starts as an empty array rather than null, so a Length check is valid before any range
        /// is set; with length zero every index is outside it.
        /// </summary>
        private bool[] m_IsIndexVisible = Array.Empty<bool>();
        private bool m_UpdateInRealTime = true;
        private int m_UpdatingCount;
        private int m_UpdatingDataCount;
        /// <summary>
        /// Nullable, so "no bound recorded" stays distinct from index 0.
        /// </summary>
        private int? _seriesDrawFirst;
        private int? _seriesDrawLast;
        private (double min, double max)? _updateDateMinMax;
        /// <summary>
        /// A private object used only as a lock token; being readonly, every lock on it locks the
        /// same instance.
        /// </summary>
        private readonly object _updatesLock = new object();

        private ChartObject _selectedObj;
        private DrawingObjectStatus _drawingObjectStatus;
        /// <summary>
        /// A new model starts in Normal mode.
        /// </summary>
        private ChartUserMode _currentMode = ChartUserMode.Normal;
        private bool _preventCurrentModeChangeHandler;
        private bool _multiDrawingOn;
        private bool _isDrawingToolbarOn;
        private bool _showCopyrightText = true;
        private bool _AxisVisible = true;

        private bool _hasPriceHighlight;
        private ChartAxis _priceHighlightAxis;
        private int _priceHighlightY;

        /// <summary>
        /// One entry per side label: the axis it sits on, its text, its y position, its rectangle,
        /// its offset, its colour and its priority. The list reference never changes; only the
        /// entries do.
        /// </summary>
        private readonly List<(ChartAxis axis, string text, int yPos, ChartRectangle rect, int offset, ChartColor color, IndicatorPriority priority)> _sideIndicators =
            new List<(ChartAxis axis, string text, int yPos, ChartRectangle rect, int offset, ChartColor color, IndicatorPriority priority)>();

        /// <summary>
        /// Side labels are stacked in this order: later priorities move around earlier ones.
        /// </summary>
        private readonly IndicatorPriority[] _indicatorPriorities = { IndicatorPriority.None, IndicatorPriority.Important, IndicatorPriority.OrderMark, IndicatorPriority.OnTop };

        /// <summary>
        /// SupportsRecursion lets a thread that already holds this lock enter it again, for example
        /// a read inside a write, instead of getting a LockRecursionException.
        /// </summary>
        private readonly ReaderWriterLockSlim _cachePlnLockSlim = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Keyed by double, so only exactly equal prices share an entry: 1.1 and 1.1000000001 are
        /// separate keys.
        /// </summary>
        private readonly Dictionary<double, string> CachedPnlData = new Dictionary<double, string>();

        private readonly FontItemType _visibleHighLowPricesFont = FontItemType.Axis;
        private ChartColor _visibleHighPriceColor = ChartColor.CandleUp;
        private ChartColor _visibleLowPriceColor = ChartColor.CandleDown;

        #endregion

        #region Trade marks

        /// <summary>
        /// Pixels kept between a trade arrow and the band's top or bottom edge.
        /// </summary>
        private const int ArrowOffset = 4;

        /// <summary>
        /// Pixels between a trade arrow and its text.
        /// </summary>
        private const int ArrowDrawOffset = 2;

        /// <summary>
        /// Pixels between the bars' high or low and the trade arrows drawn beside them.
        /// </summary>
        private const int StayingAwayDistance = 6;

        /// <summary>
        /// A factor of 1f leaves the tick size unscaled.
        /// </summary>
        private float TickSizeMultiplier { get; set; } = 1f;

        public TradeTickIconFlavor TradeTickIconFlavor { get; set; } = TradeTickIconFlavor.Colored;

        /// <summary>
        /// The trades and orders on the chart, by date.
        /// </summary>
        public IReadOnlyList<ChartTrade> Trades => _trades;

        public List<OrderDrawingData> DrawnOrders { get; private set; } = new List<OrderDrawingData>();

        public TrailingStopWatcherService TrailingStopWatcherService { get; } = new TrailingStopWatcherService();

        #endregion

        #region Contents

        public List<ChartBand> ChartBands { get; } = new List<ChartBand>();

        public List<SecurityIndicator> Securities { get; } = new List<SecurityIndicator>();

        /// <summary>
        /// Every object the chart holds (bands, axes, indicators, drawings), in the order added.
        /// </summary>
        public List<ChartObject> Objects { get; } = new List<ChartObject>();

        public SecurityIndicator StrategySecurity { get; set; }

        public List<ChartObject> ListHitParts { get; } = new List<ChartObject>();

        public HighLowIndexed VisibleHighLowPrices { get; } = new HighLowIndexed();

        public ChartCursorData CursorData { get; private set; }

        public IChartControl Control { get; set; }

        /// <summary>
        /// Null whenever Control is null.
        /// </summary>
        public BaseUtils.Interfaces.IChartScrollBar ScrollBar => Control?.ScrollBar;

        #endregion

        #region View state

        public bool IsDisposed { get; private set; }

        public bool IsDisposing { get; private set; }

        public bool IsDrawing { get; private set; }

        public bool Dirty { get; set; }

        public bool SnapToRightMode { get; set; }

        public bool AllowPanningAxis { get; set; } = true;

        public bool UpdatingScrollBar { get; private set; }

        public bool UseMonoAxisLabels { get; set; }

        public bool UseFixedTitleValueSlots { get; set; }

        public bool ShowBottomAxis { get; set; } = true;

        public bool ShowSideAxis { get; set; } = true;

        /// <summary>
        /// With no control attached the model reports itself as not visible.
        /// </summary>
        public bool Visible => Control?.Visible ?? false;

        public bool MouseWithinBounds => Control?.MouseWithinBounds ?? false;

        public bool MouseWithinBoundsCrossHair => Control?.MouseWithinBoundsCrossHair ?? false;

        public bool IsLeftMouseDown => Control?.IsLeftMouseDown ?? false;

        public ChartPoint Position => Control?.Position ?? ChartPoint.Empty;

        /// <summary>
        /// Width and Height are 0 while no control is attached, so callers that divide by them must
        /// handle zero.
        /// </summary>
        public int Width => Control?.Width ?? 0;

        public int Height => Control?.Height ?? 0;

        public bool BottomPanelVisible
        {
            get => Control?.BottomPanelVisible ?? false;
            set
            {
                // Without a control the value is dropped, and a control attached later does not
                // receive it.
                if (Control != null)
                    Control.BottomPanelVisible = value;
            }
        }

        public int BottomPanelHeight => Control?.BottomPanelHeight ?? 0;

        public ChartCursor CurrentCursor
        {
            // Falls back to ChartCursor.Default when no control is attached.
            get => Control?.CurrentCursor ?? ChartCursor.Default;
            set
            {
                // As with BottomPanelVisible, a cursor set while Control is null is lost.
                if (Control != null)
                    Control.CurrentCursor = value;
            }
        }

        public DateTime LastRedraw { get; private set; }

        /// <summary>
        /// A scale of 1.0 means no screen scaling.
        /// </summary>
        public double ScreenScale { get; set; } = 1.0;

        /// <summary>
        /// Starts at three lines per wheel notch.
        /// </summary>
        public int MouseWheelScrollLines { get; set; } = 3;

        public ChartPoint MovingObjectPos { get; set; }

        public ChartDrawingObject DrawingObj { get; set; }

        public Type CurrentDrawingObjClass { get; set; }

        public string CurrentIndicatorSetName { get; set; } = "<none>";

        public BarSpacing BarSpacing { get; set; } = BarSpacing.Normal;

        /// <summary>
        /// Width in pixels of one bar's body; the bottom axis derives it from the visible range.
        /// </summary>
        public int BarWidth { get; private set; } = 5;

        #endregion

        #region Events

        public event ChartEventHandler ChartObjectSelect;

        public event ChartTitleChangeHandler TitleChange;

        public event EventHandler PropertiesDialogRequest;

        public event EventHandler BeforeDrawChart;

        public event EventHandler AfterDrawChart;

        public event EventHandler BeforeDrawSeries;

        public event EventHandler AfterDrawSeries;

        public event EventHandler BeforeDrawAxes;

        public event EventHandler AfterDrawAxes;

        public event EventHandler AfterZoom;

        public event EventHandler PropertyChange;

        public event EventHandler OnChange;

        public event EventHandler<SymbolPrice> OnCurrentPriceChange;

        public event EventHandler<(DrawingObjectStatus OldStatus, DrawingObjectStatus NewStatus)> DrawingObjectStatusChanged;

        public event EventHandler<ChartUserModeChangedEventArgs> CurrentModeChanged;

        #endregion
    }
}
