/*
 * Holds the chart's view state and settings. These include a static registry of drawing-object
 * types found by reflection, shared colours and persistence globals, the visible index range, zoom
 * range, scale mode, selection and profile. Session-type helpers read and write a bitmask held by
 * the main security's chart calculator. Symbol, Period, Interval and ChartType setters trigger
 * data refreshes, and many line settings read straight from the profile's attributes. Most setters
 * follow the same pattern: return on an equal value, assign, then react by refreshing data,
 * adjusting the chart or invalidating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using CybeVio.Services;
using CybeVio.Data;
using CybeVio.Interfaces;
using System.Drawing;

namespace CybeVio.ChartControl
{
    public partial class ChartModel : IDisposable, INotifyPropertyChanged
    {
        #region Private static members
        private static long _idCounter = 0;
        public static Dictionary<string, BaseClasses.XmlPersistNode> SymbolsDrawObjectNodes = new Dictionary<string, BaseClasses.XmlPersistNode>();
        private static object _drawObjectsFileLock = new object();

        /// <summary>
        /// Resolved once, at type initialization, under the application's user files folder.
        /// </summary>
        public static string DrawingObjectsFile = Path.Combine(BaseUtils.Global.ApplicationUserFiles, "CybeVioDrawing.xml");
        public static BaseClasses.XmlPersistFile DrawingObjectsXmlFile = null;
        /// <summary>
        /// Static, so the set is shared by every chart instance, and each instance can appear in it
        /// at most once.
        /// </summary>
        public static HashSet<ChartModel> AllChartControls = new HashSet<ChartModel>();
        /// <summary>
        /// Read once from configuration at type initialization; defaults to false.
        /// </summary>
        public static bool IsLabelsDebugOn = BaseUtils.ConfigUtils.GetConfigBoolean("LabelsDebug", false);
        #endregion

        #region Public static members
        /// <summary>
        /// Packed ARGB values used for buy and sell order lines and their side indicators.
        /// </summary>
        public static ChartColor BuyOrderColor = (uint)Color.DarkSeaGreen.ToArgb();
        public static ChartColor SellOrderColor = (uint)Color.Coral.ToArgb();
        #endregion

        /// <summary>
        /// PeriodChanged sets IsIntraday from this set, and Interval changes reload data only for
        /// these periods.
        /// </summary>
        private static HashSet<Sessions.Period> IntradayPeriods = new HashSet<Sessions.Period>
        {
            Sessions.Period.MinuteCountMinutes,
            Sessions.Period.MinuteCountSeconds,
            Sessions.Period.TicksCountNone
        };

        public ChartZoomTarget ZoomTarget { get; set; }


        public bool IsIntraday { get; private set; }

        public int FirstBarIndex
        {
            get
            {
                var dtAxisType = BottomAxis.DTAxisType;
                return MainSecurity.ValuesSet.FirstBarIndex;
            }
        }

        public int LastBarIndex
        {
            get
            {
                return MainSecurity.ValuesSet.LastBarIndex;
            }
        }

        // Main area rectangle
        public ChartRectangle ChartBounds { get; private set; }

        public int ContentTopOffset { get; set; }

        public int TitleRowHeightShrinkPx { get; set; }

        public int PriceBandTitleRowHeightShrinkPx { get; set; }

        public int TitleVerticalOffsetPx { get; set; }

        public ChartBand BandPrice { get; }

        public DateChartAxis BottomAxis { get; }

        /// <summary>
        /// Recomputed on every read from the current Position.
        /// </summary>
        public ChartPartHit HitTest { get { return GetChartPart(Position, true); } }

        /// <summary>
        /// Stored in the profile's attributes, so replacing the profile changes this value.
        /// </summary>
        public ChartBandTitleVisibility BandTitleVisibility
        {
            get { return Profile.AllAttributes.BandTitleVisibility.Value; }
			set { Profile.AllAttributes.BandTitleVisibility.Value = value; }
        }

        protected string IndicatorSetStr
        {
            // Serializes the indicators into a string; any exception yields an empty string.
            get
            {
                BaseClasses.XmlPersistFile root = new BaseClasses.XmlPersistFile();
                try
                {
                    BaseClasses.XmlPersistNode node = root;

                    SaveIndicatorsToNode(node);

                    return node.SaveToString(false);
                }
                catch
                {
                }
                return string.Empty;
            }

            set
            {
                BaseClasses.XmlPersistFile root = new BaseClasses.XmlPersistFile();
                try
                {
                    BaseClasses.XmlPersistNode node = root.LoadFromString(value, false);
                    if (node != null && node.Name == "INDICATOR_SET")
                    {
                        if (LoadIndicatorsFromNode(node))
                            CurrentIndicatorSetName = "<none>";
                    }

                }
                catch
                {
                }
            }
        }

        #region Indicators set
        private static void AddRegisteredDrawingObject(ChartDrawingObjectAttribute attribute)
        {
            RegisteredDrawingObjectAttributes.Add(attribute);
        }
        #region register drawing objects
        /// <summary>
        /// Filled once by RegisterDrawingObjects; DrawObject looks up entries here by name or by
        /// type.
        /// </summary>
        public static List<ChartDrawingObjectAttribute> RegisteredDrawingObjectAttributes = new List<ChartDrawingObjectAttribute>();

        /// <summary>
        /// Runs before first use of the type, so the registry is filled before any instance or
        /// static member is used.
        /// </summary>
        static ChartModel()
        {
            RegisterDrawingObjects();
        }

        /// <summary>
        /// Called from the static constructor, the calling assembly is the one that holds
        /// ChartModel. If that first scan registers nothing, the list stays empty, and a later call
        /// scans the assembly of that caller instead.
        /// </summary>
        public static void RegisterDrawingObjects()
        {
            // do this only at the first call
            if (RegisteredDrawingObjectAttributes.Any())
                return;

            Type[] types;
            try
            {
                types = Assembly.GetCallingAssembly().GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // The assembly also holds windows; where their framework is missing those types
                // do not load, and the rest are still searched.
                types = e.Types.Where(t => t != null).ToArray();
            }

            Type drawingObjType = typeof(ChartDrawingObject);

            // get all types in the calling assembly derived from the base type
            foreach (Type t in types)
            {
                // Only concrete subclasses of ChartDrawingObject are considered.
                if (!t.IsSubclassOf(drawingObjType) || t.IsAbstract)
                    continue;

                // Attributes are read with inherit set to true. Each attribute found is bound to
                // the type and registered, so a type with several attributes appears several
                // times.
                foreach (object o in t.GetCustomAttributes(typeof(ChartDrawingObjectAttribute), true))
                {
                    if (!(o is ChartDrawingObjectAttribute attr))
                        continue;

                    attr.SetTypeOf(t);
                    AddRegisteredDrawingObject(attr);
                }
            }
        }

        /// <summary>
        /// An unknown name resolves to null and the call does nothing.
        /// </summary>
        public void DrawObject(string name)
        {
            var attr = RegisteredDrawingObjectAttributes.FirstOrDefault(x => x.Name == name);

            DrawObject(attr);
        }

        public void DrawObject(Type type)
        {
            var attr = RegisteredDrawingObjectAttributes.FirstOrDefault(x => x.TypeOf == type);

            DrawObject(attr);
        }

        /// <summary>
        /// The order matters: setting CurrentMode resets the cursor to the default, so the drawing
        /// cursor is set only after the mode change.
        /// </summary>
        public void DrawObject(ChartDrawingObjectAttribute attr)
        {
            if (attr == null)
                return;

            UnselectDrawingObject();

            IsDrawingToolbarOn = true;
            CurrentMode = ChartUserMode.Drawing;
            CurrentDrawingObjClass = attr.TypeOf;
            SetDrawingObjectCursor(attr.Pivots);
        }
        #endregion

        #endregion

        #region Shared indicators

        public UsingScope SuspendSharedIndicatorSync()
        {
            return new UsingScope(() => { });
        }

        public void PreserveLayoutIndicatorSet()
        {
        }

        public void LoadSharedIndicatorsIfNeeded()
        {
        }

        public void LoadSharedIndicators()
        {
        }

        private void PublishSharedIndicators()
        {
        }

        #endregion

        #region Indicators drawing

        public int DrawCount { get; private set; }
        public int AdjustChartsCount { get; private set; }

        /// <summary>
        /// A candle-date axis uses the stored index directly; other axis types map it through
        /// GetRelativeIndex.
        /// </summary>
        public int FirstVisibleIndex { get { return (BottomAxis.DTAxisType == DTAxisType.CandleDate) ? m_FirstVisibleIndex : GetRelativeIndex(m_FirstVisibleIndex); } }
        public int LastVisibleIndex { get { return (BottomAxis.DTAxisType == DTAxisType.CandleDate) ? m_LastVisibleIndex : GetRelativeIndex(m_LastVisibleIndex); } }

        /// <summary>
        /// Converts the index to an offset from FirstVisibleIndex into m_IsIndexVisible. Example:
        /// with a first visible index of 100, index 105 reads slot 5. Offsets outside the array
        /// give false.
        /// </summary>
        public bool IsIndexVisible(int index)
        {
            int localIndex = index - FirstVisibleIndex;

            if (localIndex < 0 || localIndex > m_IsIndexVisible.Length - 1)
                return false;

            return m_IsIndexVisible[localIndex];
        }

        public bool ShowBandAndTitleBorders { get { return Profile.ShowBandAndTitleBorders; } }

        /// <summary>
        /// Falls back to None while no positions are set.
        /// </summary>
        public ShowPnlMode ShowPnlOnPriceAxis { get { return (Positions != null) ? Profile.ShowPnlOnPriceAxis : ShowPnlMode.None; } }

        #endregion

        #region View properties

        #region Zoom properties

        public bool IgnoreRangeEndDifference { get; set; }

        public int InitialRange { get; set; }

        #region Range
        /// <summary>
        /// Range is a count of periods measured back from the range end. Example: a value of 50
        /// makes start the date 50 periods before end. Setting it reframes the axis, resets the bar
        /// width and adjusts the chart. Only a positive value keeps start before end.
        /// </summary>
        public int Range
        {
            get { return m_Range; }
            set
            {
                m_Range = value;
                double end = GetRangeEnd();
                double start = BottomAxis.CalcDateFromPeriods(end, -m_Range);
                // NOTE: DoSetMinMax assumes 'start' to contain less than 'end'
                DoSetMinMax(start, end, true);
                ResetBarWidth();
                AdjustChart(true);
            }
        }

        #endregion

        #region Real-time

        public bool UpdateInRealTime
        {
            get => m_UpdateInRealTime;
            set
            {
            }
        }

        #endregion
        #endregion

        #region Indicators

        public ChartIndicator MainIndicator { get { return MainSecurity; } }

        /// <summary>
        /// The first security is the main one; the result is null when there are no securities.
        /// </summary>
        public SecurityIndicator MainSecurity
        {
            get
            {
                if (SecuritiesCount <= 0)
                    return null;

                return Securities[0];
            }
        }

        public int SecuritiesCount
        {
            get
            {
                return Securities.Count;
            }
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public SecurityIndicator SecurityByIndex(int index)
        {
            if (index < 0 || index >= SecuritiesCount)
                return null;

            return Securities[index];
        }

        #endregion

        #region Chart boundaries

        public bool IsLive
        {
            get
            {
                return (MainSecurity != null) && (MainSecurity.ValuesSet != null) && MainSecurity.ValuesSet.IsLive;
            }
        }

        /// <summary>
        /// Example: with visible indexes 10 and 44, the difference is 34, which exceeds 33, so
        /// zooming is allowed.
        /// </summary>
        public bool CanZoom
        {
            get
            {
                return LastVisibleIndex - FirstVisibleIndex > 33;
            }
        }

        #endregion

        #region Chart layout

        /// <summary>
        /// Negative values are clamped to 0.
        /// </summary>
        public int BandAxisMargin	//the distance bettwen bands and axes
		{
            get
            {
                return _bandAxisMargin;
            }
            set
            {
                _bandAxisMargin = Math.Max(0, value);
            }
        }

		public ChartBand CurrentBand { get; private set; }

		public ChartBand CurrentSecurityBand { get; internal set; }

		public ChartScaleMode ChartScaleMode
		{
			get
			{
				return m_ChartScaleMode;
			}

			set
			{
				if (value == m_ChartScaleMode)
					return;

				m_ChartScaleMode = value;

				// Panning the axis is disabled only in FixedRightEdge mode.
				AllowPanningAxis = m_ChartScaleMode != ChartScaleMode.FixedRightEdge;

                AdjustChart(true);
				Invalidate();
			}
		}

        #endregion

        #region Drawing objects

        /// <summary>
        /// Setting a new object raises ChartObjectSelect with it (which may be null), then signals
        /// a change and repaints; setting the same object does nothing.
        /// </summary>
        public ChartObject SelectedObj
        {
            get { return _selectedObj; }

            set
            {
                if (_selectedObj == value)
                    return;

                _selectedObj = value;
                ChartObjectSelect?.Invoke(this, new ChartObjectEventArgs(value));

                TriggerOnChange();
                Invalidate();
            }
        }

        /// <summary>
        /// SelectedAnother is always reported, even when it is already the current status, so each
        /// new selection is announced; other values are reported only when they change. The handler
        /// receives both the old and the new status.
        /// </summary>
        public DrawingObjectStatus DrawingObjectStatus
        {
            get { return _drawingObjectStatus; }

            set
            {
                if (_drawingObjectStatus == value && value != DrawingObjectStatus.SelectedAnother)
                    return;

                var oldValue = _drawingObjectStatus;
                _drawingObjectStatus = value;
                OnDrawingObjectStatusChanged(oldValue, value);
            }
        }

        #endregion

        #region Design Mode

        public bool IsDesigning { get { return false; } }

        #endregion Design Mode

        #region Destroying

        public bool IsDestroying { get { return false; } }

        #endregion Destroying
        #region Context

        public IChartCanvas Canvas { get; private set; }

        #endregion

        #endregion

        /// <summary>
        /// Counts the set bits across all 32 bits of the available-session mask. Example: mask
        /// 0b1101 gives 3. The result is 0 when there is no calculator.
        /// </summary>
        public int SessionTypeCount
        {
            get
            {
                int cnt = 0;
                if (MainSecurity.ValuesSet != null && MainSecurity.ValuesSet.ChartCalculator != null)
                {
                    int sessionsAvailableMask = MainSecurity.ValuesSet.ChartCalculator.GetSessionTypesAvailable();
                    for (int i = 0; i <= 31; i++)
                    {
                        if ((sessionsAvailableMask & (1 << i)) != 0)
                            cnt++;
                    }
                }
                return cnt;
            }
        }

        /// <summary>
        /// Returns the single-bit mask of the index-th available session type, counting from 0.
        /// Example: with mask 0b1101, index 1 skips bit 0, passes over the clear bit 1 and returns
        /// 4 at bit 2. An index past the last set bit returns 0.
        /// </summary>
        public int SessionType(int index)
        {
            if (MainSecurity.ValuesSet != null && MainSecurity.ValuesSet.ChartCalculator != null)
            {
                int sessionsAvailableMask = MainSecurity.ValuesSet.ChartCalculator.GetSessionTypesAvailable();
                for (int i = 0; i <= 31; i++)
                {
                    if ((sessionsAvailableMask & (1 << i)) != 0)
                        index--;
                    if (index < 0)
                        return 1 << i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Uses the same counting, but only over bits 0 to 7, which map to the names in order.
        /// Example: with mask 0b1101, index 1 returns "After-Hours". An index past the range gives
        /// an empty string.
        /// </summary>
        public string SessionTypeName(int index)
        {
            string[] names = new string[] { "Pre-Market", "Normal", "After-Hours", "Secondary", "Irregular", "Holiday", "Custom1", "Custom2" };
            if (MainSecurity.ValuesSet != null && MainSecurity.ValuesSet.ChartCalculator != null)
            {
                int sessionsAvailableMask = MainSecurity.ValuesSet.ChartCalculator.GetSessionTypesAvailable();
                for (int i = 0; i <= 7; i++)
                {
                    if ((sessionsAvailableMask & (1 << i)) != 0)
                        index--;
                    if (index < 0)
                        return names[i];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// An out-of-range index produces mask 0, so the result is false.
        /// </summary>
        public bool GetSessionTypeVisible(int index)
        {
            if (MainSecurity.ValuesSet != null && MainSecurity.ValuesSet.ChartCalculator != null)
            {
                int mask = SessionType(index);
                return ((MainSecurity.ValuesSet.ChartCalculator.GetSessionTypesVisible() & mask) != 0);
            }
            return false;
        }

        /// <summary>
        /// Sets or clears the bit for that session, writes the mask back and rebuilds the bottom
        /// axis. With mask 0 the visible set is unchanged, but the axis is still rebuilt.
        /// </summary>
        public void SetSessionTypeVisible(int index, bool visible)
        {
            if (MainSecurity.ValuesSet != null && MainSecurity.ValuesSet.ChartCalculator != null)
            {
                int mask = SessionType(index);
                int sessionTypesVisible = MainSecurity.ValuesSet.ChartCalculator.GetSessionTypesVisible();
                if (visible)
                    sessionTypesVisible |= mask;
                else
                    sessionTypesVisible &= ~mask;

                MainSecurity.ValuesSet.ChartCalculator.SetSessionTypesVisible(sessionTypesVisible);
                ResetBottomAxis();
            }
        }

        /// <summary>
        /// Reads -1, meaning all bits set, when there is no calculator. The setter rebuilds the
        /// bottom axis even when there is no calculator.
        /// </summary>
        public int SessionsVisibleMask
        {
            get
            {
                if (MainSecurity.ValuesSet != null && MainSecurity.ValuesSet.ChartCalculator != null)
                {
                    int sessionTypesVisible = MainSecurity.ValuesSet.ChartCalculator.GetSessionTypesVisible();
                    return sessionTypesVisible;
                }
                return -1;
            }
            set
            {
                if (MainSecurity.ValuesSet != null && MainSecurity.ValuesSet.ChartCalculator != null)
                {
                    MainSecurity.ValuesSet.ChartCalculator.SetSessionTypesVisible(value);
                }
                ResetBottomAxis();
            }
        }

        /// <summary>
        /// Attributes and the trades style are copied out before replacing the profile, because
        /// the Profile setter disposes the old one.
        /// </summary>
        public void ResetProfile( SystemColorsArray colors )
        {
            BaseClasses.XmlPersistNode attrs = null;
            ShowTradesStyle? showTrades = null;
            if (Profile != null)
            {
                attrs = new BaseClasses.XmlPersistNode("Attributes_temp");
                Profile.Attributes.SaveAttributes(attrs);
                showTrades = Profile.ShowTrades;
            }

            // Only the attributes and the trades style carry over; every other setting of the new
            // profile named "New" comes from its constructor.
            Profile = new ChartProfile(this, "New", colors);
            if (attrs != null)
                Profile.Attributes.ReadAttributes(attrs);
            if (showTrades.HasValue)
                Profile.ShowTrades = showTrades.Value;
        }

        /// <summary>
        /// Setting a profile unhooks and disposes the old one, then subscribes to the new one and
        /// applies its candle width right away.
        /// </summary>
        public ChartProfile Profile
        {
            get
            {
                return _profile;
            }

            set
            {
                if (_profile != null)
                {
                    _profile.AllAttributes.CandleWidth.Changed -= ProfileCandleWidthChanged;
                    _profile.Changed -= OnProfileChanged;
                    _profile.Dispose();
                }

                _profile = value;

                if (_profile != null)
                {
                    _profile.Changed += OnProfileChanged;
                    _profile.AllAttributes.CandleWidth.Changed += ProfileCandleWidthChanged;
                    UpdateCandleWidth();
                }
            }
        }

        /// <summary>
        /// Any profile change causes a repaint.
        /// </summary>
        private void OnProfileChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        // Convert the GDI+-like color scheme to GTK-like one at run-time for better performance

        public ChartColorARGB ColorMap(ChartColor color)
        {
            return Profile.GetColor(color);
        }

        #region Chart style

        /// <summary>
        /// Changing the chart type forces a full data refresh.
        /// </summary>
        public ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                if (value == _chartType)
                    return;

                _chartType = value;
                RefreshData(forceRefresh: true);
            }
        }

        #endregion Chart style

        #region PnL positions
        /// <summary>
        /// The PnL cache is cleared on every assignment, even when the same list is assigned again.
        /// </summary>
        public List<IPositionOnChart> Positions
        {
            get { return _positions; }
            set
            {
                _positions = value;
                ClearPnlCache();
            }
        }
        #endregion PnL positions

        #region Symbol data

        /// <summary>
        /// IsIntraday is updated before the refresh, so the reload sees the new period type.
        /// </summary>
        public Sessions.Period Period
        {
            get { return _period; }
            set
            {
                if (value == _period)
                    return;

                _period = value;
                PeriodChanged(value);
                RefreshData(forceRefresh: true);
            }
        }

        private void PeriodChanged(Sessions.Period period)
        {
            IsIntraday = IntradayPeriods.Contains(period);
        }

        /// <summary>
        /// For non-intraday periods the interval is stored but no reload happens.
        /// </summary>
        public int Interval
        {
            get { return _interval; }
            set
            {
                if (value == _interval)
                    return;

                _interval = value;

                if (IsIntraday)
                    RefreshData(forceRefresh: true);
            }
        }

        /// <summary>
        /// Empty when the main security has no values set.
        /// </summary>
        public string Exchange
        {
            get
            {
                return MainSecurity.ValuesSet?.Exchange ?? string.Empty;
            }
        }

        /// <summary>
        /// Once the main security has values, its symbol is returned; before that, the stored field
        /// is returned. The setter compares only against the stored field.
        /// </summary>
        public string Symbol
        {
            get
            {
                if (MainSecurity?.ValuesSet is null)
                {
                    return _symbol;
                }
                return MainSecurity.ValuesSet.Symbol;
            }

            set
            {
                if (_symbol == value)
                    return;

                _symbol = value;
                // The chart's first symbol makes its main security in the price band, which the
                // data loads and the visible range work on.
                if (MainSecurity == null)
                    AddSecurity(value, Period, Interval, BandPrice);
                RefreshData(forceRefresh: false);
            }
        }

        #endregion Symbol data

        #region Title

        /// <summary>
        /// Starts from ShortTitle and lets a TitleChange handler replace it; the handler's Title is
        /// returned.
        /// </summary>
        public string Title
        {
            get
            {
                string title = ShortTitle;

                if (TitleChange != null)
                {
                    ChartTitleChangeEventArgs eventArgs = new ChartTitleChangeEventArgs(title);

                    TitleChange(this, eventArgs);
                    title = eventArgs.Title;
                }

                return title;
            }
        }

        public string ShortTitle
        {
            // Example: MinuteCountMinutes with Interval 5 gives "Name - 5 Min". Periods not listed
            // give "Name - ".
            get
            {
                string perTypeStr = string.Empty;

                switch (Period)
                {
                    case Sessions.Period.DailyCountNone:
                        perTypeStr = "Daily";
                        break;
                    case Sessions.Period.WeeklyCountNone:
                        perTypeStr = "Weekly";
                        break;
                    case Sessions.Period.MonthlyCountNone:
                        perTypeStr = "Monthly";
                        break;
                    case Sessions.Period.MinuteCountMinutes:
                        perTypeStr = string.Format(Interval.ToString() + " Min");
                        break;
                    case Sessions.Period.MinuteCountSeconds:
                        perTypeStr = string.Format(Interval.ToString() + " Sec");
                        break;
                    case Sessions.Period.TicksCountNone:
                        perTypeStr = "Tick-by-Tick";
                        break;
                }

                return string.Format(MainIndicator.Name + " - " + perTypeStr);
            }
        }

        #endregion Title



        #region Modes

        /// <summary>
        /// A mode change resets the cursor to the default, signals a change, and raises
        /// CurrentModeChanged with the new and old modes.
        /// </summary>
        public ChartUserMode CurrentMode
        {
            get { return _currentMode; }

            set
            {
                if (_currentMode == value)
                    return;

                var oldMode = _currentMode;
                _currentMode = value;
                CurrentCursor = ChartRenderer.ChartCursor.Default;
                TriggerOnChange();

                CurrentModeChanged?.Invoke(this, new ChartUserModeChangedEventArgs(value, oldMode));
            }
        }

        #endregion Modes

        #region Displaying labels of a drawing object on the chart
        public RemainingCandleTimeLocation RemainingCandleTimeLocation
        {
            get { return Profile.AllAttributes.RemainingCandleTimeLocation.Value; }
        }

        public RemainingCandleTimeFlavor RemainingCandleTimeFlavor
        {
            get { return Profile.AllAttributes.RemainingCandleTimeFlavor.Value; }
        }

        public bool ShowHighLowVisiblePrices
        {
            get { return Profile.ShowHighLowVisiblePrices.Value; }
        }

        public bool ShowCopyrightText
        {
            get { return _showCopyrightText; }

            // Goes through ChangeProperty without notification, so the chart refreshes but no
            // PropertyChanged is raised.
            set
            {
                ChangeProperty(ref _showCopyrightText, value);
            }
        }

        #endregion

        public IndicatorPenWeight PreviousDayHighLineWeight
        {
            get { return Profile.AllAttributes.PreviousDayHighLineWeight.Value; }
        }

        public IndicatorPenWeight PreviousDayLowLineWeight
        {
            get { return Profile.AllAttributes.PreviousDayLowLineWeight.Value; }
        }

        public IndicatorPenWeight TodayPreMarketHighLineWeight
        {
            get { return Profile.AllAttributes.TodayPreMarketHighLineWeight.Value; }
        }

        public IndicatorPenWeight TodayPreMarketLowLineWeight
        {
            get { return Profile.AllAttributes.TodayPreMarketLowLineWeight.Value; }
        }

        public PenStyle PreviousDayHighLineStyle
        {
            get { return Profile.AllAttributes.PreviousDayHighLineStyle.Value; }
        }

        public PenStyle PreviousDayLowLineStyle
        {
            get { return Profile.AllAttributes.PreviousDayLowLineStyle.Value; }
        }

        public uint PreviousDayHighLineColor
        {
            get { return Profile.AllAttributes.PreviousDayHighLineColor.Value; }
        }

        public uint PreviousDayLowLineColor
        {
            get { return Profile.AllAttributes.PreviousDayLowLineColor.Value; }
        }

        public PenStyle TodayPreMarketHighLineStyle
        {
            get { return Profile.AllAttributes.TodayPreMarketHighLineStyle.Value; }
        }

        public PenStyle TodayPreMarketLowLineStyle
        {
            get { return Profile.AllAttributes.TodayPreMarketLowLineStyle.Value; }
        }

        public uint TodayPreMarketLowLineColor
        {
            get { return Profile.AllAttributes.TodayPreMarketLowLineColor.Value; }
        }

        public uint TodayPreMarketHighLineColor
        {
            get { return Profile.AllAttributes.TodayPreMarketHighLineColor.Value; }
        }

        public ChartBandsResizeMode BandsResizeMode { get; set; }

        /// <summary>
        /// Does nothing when the value is equal by the default comparer. Otherwise it assigns,
        /// raises PropertyChanged only on request, and always refreshes.
        /// </summary>
        protected void ChangeProperty<T>(ref T property, T value, bool notifyOnPropertyChange = false)
        {
            if (EqualityComparer<T>.Default.Equals(property, value))
                return;

            property = value;

            if (notifyOnPropertyChange)
                OnPropertyChanged();

            Refresh();
        }
    }
}
