/*
 * Draws a live time-series chart of four point streams (intention, flow, absorption, absorption
 * strength) across a sliding time window, with a crosshair readout on top. Bound collections and
 * property changes all go through ScheduleRender, which queues one Flush per dispatcher pass;
 * Flush redraws the chart visual and then the overlay visual. Render filters and sorts the points
 * in the window and keeps them, along with the plot geometry, in fields. RenderOverlay,
 * UpdateCrosshair and the nearest-point searches then read those fields, so they only give results
 * after a successful Render. Mouse wheel zooms either the value scale or the window length, and a
 * double click restores both.
 */
using System.Collections.Specialized;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using caltaVan.Behaviors;
using caltaVan.UI.MicrostructureFeed.Absorption;
using caltaVan.UI.MicrostructureFeed.Flow;
using caltaVan.UI.MicrostructureFeed.Skia;
namespace caltaVan.UI.MicrostructureFeed.Intention;
/// <summary>
/// Custom element with two child visuals and no OnRender override, so all drawing happens in the
/// child visuals.
/// </summary>
public sealed class ScoreTimelineChartControl : FrameworkElement
{
	/// <summary>
	/// Brushes and pens are static and frozen, so every instance shares them and they need no
	/// change tracking.
	/// </summary>
	private static readonly Brush BackgroundBrush=Freeze(new SolidColorBrush(Color.FromRgb(0x1E,0x1E,0x1E)));
	private static readonly Brush ZeroBrush=Freeze(new SolidColorBrush(Color.FromRgb(0x90,0x90,0x90)));
	private static readonly Brush GuideBrush=Freeze(new SolidColorBrush(Color.FromRgb(0x3A,0x3A,0x3A)));
	private static readonly Brush AxisTextBrush=Freeze(new SolidColorBrush(Color.FromRgb(0xA0,0xA0,0xA0)));
	private static readonly Brush BullBrush=Freeze(new SolidColorBrush(Color.FromRgb(0x33,0xC7,0x55)));
	private static readonly Brush BearBrush=Freeze(new SolidColorBrush(Color.FromRgb(0xE0,0x5A,0x3E)));
	private static readonly Brush FlowBrush=Freeze(new SolidColorBrush(Color.FromRgb(0xFF,0xA6,0x3D)));
	private static readonly Brush AbsorptionBrush=Freeze(new SolidColorBrush(Color.FromRgb(0xC7,0x4D,0xD2)));
	private static readonly Brush CrosshairLabelBg=Freeze(new SolidColorBrush(Color.FromArgb(0xE8,0x26,0x26,0x26)));
	private static readonly Pen LinePen=Freeze(new Pen(new SolidColorBrush(Color.FromRgb(0xE0,0xE0,0xE0)),1.4));
	private static readonly Pen FlowLinePen=Freeze(new Pen(FlowBrush,1.2));
	private static readonly Pen AbsorptionLinePen=Freeze(new Pen(AbsorptionBrush,1.2));
	private static readonly Brush AbsorptionStrengthBrush=Freeze(new SolidColorBrush(Color.FromRgb(0x6E,0xD4,0xE8)));
	private static readonly Pen AbsorptionStrengthLinePen=Freeze(new Pen(AbsorptionStrengthBrush,1)
	{
		DashStyle=new DashStyle(new double[2]
		{
			4.0,
			3.0
		},0.0)
	});
	private static readonly Pen ZeroPen=Freeze(new Pen(ZeroBrush,1.0));
	private static readonly Pen GuidePen=Freeze(new Pen(GuideBrush,1)
	{
		DashStyle=new DashStyle(new double[2]
		{
			3.0,
			3.0
		},0.0)
	});
	private static readonly Pen AxisFramePen=Freeze(new Pen(Freeze(new SolidColorBrush(Color.FromRgb(0x3A,0x3A,0x3A))),0.5));
	private static readonly Pen CrosshairPen=Freeze(new Pen(Freeze(new SolidColorBrush(Color.FromArgb(0xA0,0xE0,0xE0,0xE0))),0.8)
	{
		DashStyle=new DashStyle(new double[2]
		{
			2.0,
			3.0
		},0.0)
	});
	private static readonly Pen CrosshairLabelBorderPen=Freeze(new Pen(Freeze(new SolidColorBrush(Color.FromRgb(0x55,0x55,0x55))),1.0));
	/// <summary>
	/// Created on first use through the Glyphs property and shared by all instances; each render
	/// sets its PixelsPerDip before drawing text.
	/// </summary>
	private static GlyphRunHelper? _glyphs;
	private const double PlotLeftPad=0.0;
	/// <summary>
	/// The 72-unit right margin is the gutter that holds the value labels, and it is also the area
	/// where the mouse wheel zooms the value scale instead of time.
	/// </summary>
	private const double PlotRightPad=72.0;
	private const double PlotTopPad=0.0;
	private const double PlotBottomPad=4.0;
	private const double AxisFontSize=11.0;
	/// <summary>
	/// The value axis is symmetric around zero, from -_yHalfRange to +_yHalfRange, and the wheel
	/// keeps that half range between 5 and 100.
	/// </summary>
	private const double DefaultYHalfRange=100.0;
	private const double MinYHalfRange=5.0;
	private const double MaxYHalfRange=100.0;
	private const double YZoomStep=1.15;
	/// <summary>
	/// Bounds in seconds for wheel zoom of WindowDuration; values set through a binding are not
	/// clamped.
	/// </summary>
	private const double MinWindowSeconds=10.0;
	private const double MaxWindowSeconds=3600.0;
	private static GlyphRunHelper Glyphs=>_glyphs??=new GlyphRunHelper(TypographyBehaviors.BaselGroteskBookGlyphTypeface,1.0);
	/// <summary>
	/// Returns the regular helper, so rows flagged as bold are measured and drawn with the same
	/// glyphs as the other rows.
	/// </summary>
	private static GlyphRunHelper GlyphsBold=>Glyphs;
	/// <summary>
	/// The four series properties accept any IEnumerable; Render keeps only items of the matching
	/// point type and skips everything else.
	/// </summary>
	public static readonly DependencyProperty PointsProperty=DependencyProperty.Register("Points",typeof(System.Collections.IEnumerable),typeof(ScoreTimelineChartControl),new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.AffectsRender,OnPointsChanged));
	public static readonly DependencyProperty FlowPointsProperty=DependencyProperty.Register("FlowPoints",typeof(System.Collections.IEnumerable),typeof(ScoreTimelineChartControl),new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.AffectsRender,OnFlowPointsChanged));
	public static readonly DependencyProperty AbsorptionPointsProperty=DependencyProperty.Register("AbsorptionPoints",typeof(System.Collections.IEnumerable),typeof(ScoreTimelineChartControl),new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.AffectsRender,OnAbsorptionPointsChanged));
	public static readonly DependencyProperty AbsorptionStrengthPointsProperty=DependencyProperty.Register("AbsorptionStrengthPoints",typeof(System.Collections.IEnumerable),typeof(ScoreTimelineChartControl),new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.AffectsRender,OnAbsorptionStrengthPointsChanged));
	/// <summary>
	/// Length of the visible time window, three minutes by default; binds two-way so wheel zoom
	/// writes back to the source.
	/// </summary>
	public static readonly DependencyProperty WindowDurationProperty=DependencyProperty.Register("WindowDuration",typeof(TimeSpan),typeof(ScoreTimelineChartControl),new FrameworkPropertyMetadata(TimeSpan.FromMinutes(3.0),FrameworkPropertyMetadataOptions.AffectsRender|FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,delegate(DependencyObject d,DependencyPropertyChangedEventArgs _)
	{
		((ScoreTimelineChartControl)d).ScheduleRender();
	}));
	/// <summary>
	/// When null the window ends at the current local time and the ticker keeps it moving; when set
	/// the window is fixed to end at this time.
	/// </summary>
	public static readonly DependencyProperty ManualXEndProperty=DependencyProperty.Register("ManualXEnd",typeof(DateTime?),typeof(ScoreTimelineChartControl),new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.AffectsRender|FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,delegate(DependencyObject d,DependencyPropertyChangedEventArgs _)
	{
		((ScoreTimelineChartControl)d).ScheduleRender();
	}));
	/// <summary>
	/// Only a change in value matters: any change resets the value scale to its default, so a
	/// source can trigger a reset by incrementing it.
	/// </summary>
	public static readonly DependencyProperty HomeSignalProperty=DependencyProperty.Register("HomeSignal",typeof(int),typeof(ScoreTimelineChartControl),new PropertyMetadata(0,OnHomeSignalChanged));
	/// <summary>
	/// Two-way crosshair time; a change from either side redraws only the overlay, never the chart
	/// visual.
	/// </summary>
	public static readonly DependencyProperty CrosshairTimeProperty=DependencyProperty.Register("CrosshairTime",typeof(DateTime?),typeof(ScoreTimelineChartControl),new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,delegate(DependencyObject d,DependencyPropertyChangedEventArgs _)
	{
		((ScoreTimelineChartControl)d).RenderOverlay();
	}));
	public System.Collections.IEnumerable? Points
	{
		get
		{
			return (System.Collections.IEnumerable?)GetValue(PointsProperty);
		}
		set
		{
			SetValue(PointsProperty,value);
		}
	}
	public System.Collections.IEnumerable? FlowPoints
	{
		get
		{
			return (System.Collections.IEnumerable?)GetValue(FlowPointsProperty);
		}
		set
		{
			SetValue(FlowPointsProperty,value);
		}
	}
	public System.Collections.IEnumerable? AbsorptionPoints
	{
		get
		{
			return (System.Collections.IEnumerable?)GetValue(AbsorptionPointsProperty);
		}
		set
		{
			SetValue(AbsorptionPointsProperty,value);
		}
	}
	public System.Collections.IEnumerable? AbsorptionStrengthPoints
	{
		get
		{
			return (System.Collections.IEnumerable?)GetValue(AbsorptionStrengthPointsProperty);
		}
		set
		{
			SetValue(AbsorptionStrengthPointsProperty,value);
		}
	}
	public TimeSpan WindowDuration
	{
		get
		{
			return (TimeSpan)GetValue(WindowDurationProperty);
		}
		set
		{
			SetValue(WindowDurationProperty,value);
		}
	}
	public DateTime? ManualXEnd
	{
		get
		{
			return (DateTime?)GetValue(ManualXEndProperty);
		}
		set
		{
			SetValue(ManualXEndProperty,value);
		}
	}
	public int HomeSignal
	{
		get
		{
			return (int)GetValue(HomeSignalProperty);
		}
		set
		{
			SetValue(HomeSignalProperty,value);
		}
	}
	/// <summary>
	/// Puts the value half range back to 100 and queues a full redraw, because the curves and axis
	/// labels depend on it.
	/// </summary>
	private static void OnHomeSignalChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
	{
		ScoreTimelineChartControl scoreTimelineChartControl=(ScoreTimelineChartControl)d;
		scoreTimelineChartControl._yHalfRange=DefaultYHalfRange;
		scoreTimelineChartControl.ScheduleRender();
	}
	public DateTime? CrosshairTime
	{
		get
		{
			return (DateTime?)GetValue(CrosshairTimeProperty);
		}
		set
		{
			SetValue(CrosshairTimeProperty,value);
		}
	}
	/// <summary>
	/// Holds the background, grid, curves and axis labels; it is bitmap-cached, so crosshair
	/// movement does not redraw it.
	/// </summary>
	private readonly SmoothTextDrawingVisual _visual;
	/// <summary>
	/// Holds the crosshair line, value markers and label; it is the second child and so is drawn
	/// above the chart.
	/// </summary>
	private readonly SmoothTextDrawingVisual _overlayVisual;
	private readonly DispatcherTimer _liveTicker;
	/// <summary>
	/// Non-null while a Flush is queued, so any number of change notifications before it runs
	/// produce only one redraw.
	/// </summary>
	private DispatcherOperation? _pendingFlush;
	/// <summary>
	/// True during Flush, so change notifications raised while drawing do not queue another pass.
	/// </summary>
	private bool _insideFlush;
	private double _pixelsPerDip;
	/// <summary>
	/// Snapshot of the plot rectangle from the last successful Render; TimeToX, the overlay and hit
	/// tests all rely on it.
	/// </summary>
	private double _plotLeft;
	private double _plotTop;
	private double _plotWidth;
	private double _plotHeight;
	private double _plotMid;
	private double _plotHalf;
	/// <summary>
	/// Window bounds used for the last Render; TimeToX measures positions from _windowStart.
	/// </summary>
	private DateTime _windowStart;
	private DateTime _windowEnd;
	/// <summary>
	/// False until Render lays out a plot; while false the overlay draws nothing and mouse moves
	/// clear the crosshair.
	/// </summary>
	private bool _hasPlot;
	/// <summary>
	/// Key for _axisLabelCache; NaN at start never equals any value, so the first Render always
	/// builds the labels.
	/// </summary>
	private double _axisCacheYHalfRange;
	private double _axisCacheRight;
	private double _axisCacheTop;
	private double _axisCacheMid;
	private double _axisCacheBottom;
	private (GlyphRun? Run,Brush Brush)[]? _axisLabelCache;
	/// <summary>
	/// Sorted, window-filtered copies from the last Render that the binary searches in the
	/// FindNearest methods read; null or empty means no match.
	/// </summary>
	private List<IntentionPoint>? _renderedPoints;
	private List<FlowPoint>? _renderedFlowPoints;
	private List<AbsorptionPoint>? _renderedAbsorptionPoints;
	private List<AbsorptionStrengthPoint>? _renderedAbsorptionStrengthPoints;
	private bool _isSettingCrosshairLocally;
	private const double CrosshairLabelCursorClearance=12.0;
	/// <summary>
	/// Last mouse position, or negative infinity when the pointer has left, so the label can stay
	/// clear of the cursor.
	/// </summary>
	private Point _lastPointerPos;
	/// <summary>
	/// Current value half range; changed by wheel zoom, double click and HomeSignal.
	/// </summary>
	private double _yHalfRange;
	public ScoreTimelineChartControl()
	{
		// The bitmap cache lets the chart visual be drawn again from a cached image while only the
		// overlay changes.
		_visual=new SmoothTextDrawingVisual
		{
			CacheMode=new BitmapCache()
		};
		_overlayVisual=new SmoothTextDrawingVisual();
		_pixelsPerDip=1.0;
		_axisCacheYHalfRange=double.NaN;
		_axisCacheRight=double.NaN;
		_axisCacheTop=double.NaN;
		_axisCacheMid=double.NaN;
		_axisCacheBottom=double.NaN;
		// Negative infinity marks "no pointer" and can never fall inside the plot rectangle.
		_lastPointerPos=new Point(double.NegativeInfinity,double.NegativeInfinity);
		_yHalfRange=DefaultYHalfRange;
		AddVisualChild(_visual);
		AddVisualChild(_overlayVisual);
		base.SnapsToDevicePixels=true;
		base.UseLayoutRounding=true;
		// Fires every 250 ms at Render priority to move the live window forward.
		_liveTicker=new DispatcherTimer(DispatcherPriority.Render)
		{
			Interval=TimeSpan.FromMilliseconds(250.0)
		};
		_liveTicker.Tick+=delegate
		{
			// The ticker only redraws while the window follows the clock; when the window is
			// fixed, ticks do nothing.
			if (!ManualXEnd.HasValue)
			{
				ScheduleRender();
			}
		};
		base.Loaded+=delegate
		{
			// Reads the actual DPI scale before the first tick; until Loaded, glyphs use a scale
			// of 1.0.
			_pixelsPerDip=VisualTreeHelper.GetDpi(this).PixelsPerDip;
			_liveTicker.Start();
		};
		base.Unloaded+=delegate
		{
			// Stopping on Unloaded keeps a detached control from redrawing four times a second.
			_liveTicker.Stop();
		};
	}
	protected override int VisualChildrenCount=>2;
	/// <summary>
	/// Index 0 is the chart visual and any other index is the overlay, matching the order in which
	/// they were added.
	/// </summary>
	protected override Visual GetVisualChild(int index)
	{
		if (index!=0)
		{
			return _overlayVisual;
		}
		return _visual;
	}
	/// <summary>
	/// The plot rectangle depends on the actual size, so every resize queues a full redraw.
	/// </summary>
	protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
	{
		base.OnRenderSizeChanged(sizeInfo);
		ScheduleRender();
	}
	/// <summary>
	/// Moves the CollectionChanged subscription from the old collection to the new one, so an old
	/// collection stops triggering redraws and no longer holds a reference to the control through
	/// its event; the other three series callbacks do the same for their own handlers.
	/// </summary>
	private static void OnPointsChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
	{
		ScoreTimelineChartControl scoreTimelineChartControl=(ScoreTimelineChartControl)d;
		if (e.OldValue is INotifyCollectionChanged notifyCollectionChanged)
		{
			notifyCollectionChanged.CollectionChanged-=scoreTimelineChartControl.OnCollectionChanged;
		}
		if (e.NewValue is INotifyCollectionChanged notifyCollectionChanged2)
		{
			notifyCollectionChanged2.CollectionChanged+=scoreTimelineChartControl.OnCollectionChanged;
		}
		scoreTimelineChartControl.ScheduleRender();
	}
	private static void OnFlowPointsChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
	{
		ScoreTimelineChartControl scoreTimelineChartControl=(ScoreTimelineChartControl)d;
		if (e.OldValue is INotifyCollectionChanged notifyCollectionChanged)
		{
			notifyCollectionChanged.CollectionChanged-=scoreTimelineChartControl.OnFlowCollectionChanged;
		}
		if (e.NewValue is INotifyCollectionChanged notifyCollectionChanged2)
		{
			notifyCollectionChanged2.CollectionChanged+=scoreTimelineChartControl.OnFlowCollectionChanged;
		}
		scoreTimelineChartControl.ScheduleRender();
	}
	private static void OnAbsorptionPointsChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
	{
		ScoreTimelineChartControl scoreTimelineChartControl=(ScoreTimelineChartControl)d;
		if (e.OldValue is INotifyCollectionChanged notifyCollectionChanged)
		{
			notifyCollectionChanged.CollectionChanged-=scoreTimelineChartControl.OnAbsorptionCollectionChanged;
		}
		if (e.NewValue is INotifyCollectionChanged notifyCollectionChanged2)
		{
			notifyCollectionChanged2.CollectionChanged+=scoreTimelineChartControl.OnAbsorptionCollectionChanged;
		}
		scoreTimelineChartControl.ScheduleRender();
	}
	private static void OnAbsorptionStrengthPointsChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
	{
		ScoreTimelineChartControl scoreTimelineChartControl=(ScoreTimelineChartControl)d;
		if (e.OldValue is INotifyCollectionChanged notifyCollectionChanged)
		{
			notifyCollectionChanged.CollectionChanged-=scoreTimelineChartControl.OnAbsorptionStrengthCollectionChanged;
		}
		if (e.NewValue is INotifyCollectionChanged notifyCollectionChanged2)
		{
			notifyCollectionChanged2.CollectionChanged+=scoreTimelineChartControl.OnAbsorptionStrengthCollectionChanged;
		}
		scoreTimelineChartControl.ScheduleRender();
	}
	/// <summary>
	/// Any add, remove or reset in a bound collection queues a redraw; the event details are not
	/// used because Render reads the whole collection again.
	/// </summary>
	private void OnCollectionChanged(object? sender,System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		ScheduleRender();
	}
	private void OnFlowCollectionChanged(object? sender,System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		ScheduleRender();
	}
	private void OnAbsorptionCollectionChanged(object? sender,System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		ScheduleRender();
	}
	private void OnAbsorptionStrengthCollectionChanged(object? sender,System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		ScheduleRender();
	}
	/// <summary>
	/// Coalesces requests: the first call queues Flush at Render priority, and later calls before
	/// it runs are ignored.
	/// </summary>
	private void ScheduleRender()
	{
		if (!_insideFlush&&_pendingFlush==null)
		{
			_pendingFlush=base.Dispatcher.BeginInvoke(new Action(Flush),DispatcherPriority.Render);
		}
	}
	private void Flush()
	{
		// Cleared first, so a change that arrives after this Flush has finished can queue a new
		// one.
		_pendingFlush=null;
		_insideFlush=true;
		try
		{
			// The chart must render before the overlay, because the overlay reads the plot
			// geometry and point lists that Render stores.
			Render();
			RenderOverlay();
		}
		finally
		{
			_insideFlush=false;
		}
	}
	/// <summary>
	/// Redraws the chart visual from the current properties and stores the geometry and filtered
	/// points for the overlay and mouse handling.
	/// </summary>
	private void Render()
	{
		using var frameScope=ChartRenderProfiler.BeginFrame("ScoreTimelineChart.WPF.Render");
		Glyphs.PixelsPerDip=_pixelsPerDip;
		double actualWidth=base.ActualWidth;
		double actualHeight=base.ActualHeight;
		using DrawingContext drawingContext=_visual.RenderOpen();
		// State is reset before the size checks, so a control that is too small leaves an empty
		// visual and an overlay that draws nothing.
		_hasPlot=false;
		_renderedPoints=null;
		_renderedFlowPoints=null;
		_renderedAbsorptionPoints=null;
		_renderedAbsorptionStrengthPoints=null;
		// Opening the visual and returning without drawing clears whatever it showed before.
		if (actualWidth<=4.0||actualHeight<=4.0)
		{
			return;
		}
		drawingContext.DrawRectangle(BackgroundBrush,null,new Rect(0.0,0.0,actualWidth,actualHeight));
		double plotLeft=PlotLeftPad;
		// The plot fills the control except for the right gutter and a 4-unit bottom margin; for
		// example a 400 by 200 control gives a plot 328 wide and 196 high.
		double plotRight=actualWidth-PlotRightPad;
		double plotTop=PlotTopPad;
		double plotBottom=actualHeight-PlotBottomPad;
		double plotWidth=plotRight-plotLeft;
		double plotHeight=plotBottom-plotTop;
		if (plotWidth<=4.0||plotHeight<=4.0)
		{
			return;
		}
		// Points are compared with local DateTime.Now, so their Time values must use the same
		// clock for the window filter to match.
		DateTime now=ManualXEnd??DateTime.Now;
		DateTime windowStart=now-WindowDuration;
		double startTicks=windowStart.Ticks;
		double ticks=now.Ticks;
		// At least one tick, so the time-tick painter never divides by zero when WindowDuration is
		// zero or negative.
		double spanTicks=Math.Max(1.0,ticks-startTicks);
		double plotMid=(plotTop+plotBottom)/2.0;
		double plotHalf=plotHeight/2.0;
		// Keeps points from windowStart to now inclusive; the sort is needed because the binary
		// searches and the line paths assume ascending time.
		List<IntentionPoint> intentionPoints=new List<IntentionPoint>(64);
		if (Points!=null)
		{
			foreach (object? point in Points)
			{
				if (point is IntentionPoint intentionPoint&&intentionPoint.Time>=windowStart&&intentionPoint.Time<=now)
				{
					intentionPoints.Add(intentionPoint);
				}
			}
			intentionPoints.Sort((IntentionPoint a,IntentionPoint b)=>a.Time.CompareTo(b.Time));
		}
		List<FlowPoint> flowPoints=new List<FlowPoint>(64);
		if (FlowPoints!=null)
		{
			foreach (object? flowPoint in FlowPoints)
			{
				if (flowPoint is FlowPoint flowPoint2&&flowPoint2.Time>=windowStart&&flowPoint2.Time<=now)
				{
					flowPoints.Add(flowPoint2);
				}
			}
			flowPoints.Sort((FlowPoint a,FlowPoint b)=>a.Time.CompareTo(b.Time));
		}
		List<AbsorptionPoint> absorptionPoints=new List<AbsorptionPoint>(64);
		if (AbsorptionPoints!=null)
		{
			foreach (object? absorptionPoint in AbsorptionPoints)
			{
				if (absorptionPoint is AbsorptionPoint absorptionPoint2&&absorptionPoint2.Time>=windowStart&&absorptionPoint2.Time<=now)
				{
					absorptionPoints.Add(absorptionPoint2);
				}
			}
			absorptionPoints.Sort((AbsorptionPoint a,AbsorptionPoint b)=>a.Time.CompareTo(b.Time));
		}
		List<AbsorptionStrengthPoint> strengthPoints=new List<AbsorptionStrengthPoint>(64);
		if (AbsorptionStrengthPoints!=null)
		{
			foreach (object? absorptionStrengthPoint in AbsorptionStrengthPoints)
			{
				if (absorptionStrengthPoint is AbsorptionStrengthPoint absorptionStrengthPoint2&&absorptionStrengthPoint2.Time>=windowStart&&absorptionStrengthPoint2.Time<=now)
				{
					strengthPoints.Add(absorptionStrengthPoint2);
				}
			}
			strengthPoints.Sort((AbsorptionStrengthPoint a,AbsorptionStrengthPoint b)=>a.Time.CompareTo(b.Time));
		}
		// Saved only after the plot is known to be valid, so _hasPlot and these fields always
		// describe the same layout.
		_plotLeft=plotLeft;
		_plotTop=plotTop;
		_plotWidth=plotWidth;
		_plotHeight=plotHeight;
		_plotMid=plotMid;
		_plotHalf=plotHalf;
		_windowStart=windowStart;
		_windowEnd=now;
		_renderedPoints=intentionPoints;
		_renderedFlowPoints=flowPoints;
		_renderedAbsorptionPoints=absorptionPoints;
		_renderedAbsorptionStrengthPoints=strengthPoints;
		_hasPlot=true;
		// The clip keeps curves and off-scale values inside the plot instead of spilling into the
		// gutter.
		RectangleGeometry rectangleGeometry=new RectangleGeometry(new Rect(plotLeft,plotTop,plotWidth,plotHeight));
		Freeze(rectangleGeometry);
		drawingContext.PushClip(rectangleGeometry);
		try
		{
			TimeAxisGridPainter.DrawVerticalTimeTicks(drawingContext,plotLeft,plotTop,plotBottom,plotWidth,startTicks,spanTicks,windowStart,now);
			// Dashed guides sit at half the plot height above and below zero, which is
			// ±_yHalfRange/2 in value units.
			drawingContext.DrawLine(GuidePen,new Point(plotLeft,plotMid-plotHalf*0.5),new Point(plotRight,plotMid-plotHalf*0.5));
			drawingContext.DrawLine(GuidePen,new Point(plotLeft,plotMid+plotHalf*0.5),new Point(plotRight,plotMid+plotHalf*0.5));
			drawingContext.DrawLine(ZeroPen,new Point(plotLeft,plotMid),new Point(plotRight,plotMid));
			// Falls back to the default when the half range is not positive, so the value-to-y
			// mapping never divides by zero.
			double halfRange=((_yHalfRange>0.0) ? _yHalfRange : DefaultYHalfRange);
			// Absorption, strength, flow and then intention are drawn in that order, so each later
			// line appears on top and the intention line is uppermost.
			if (absorptionPoints.Count>0)
			{
				StreamGeometry streamGeometry=new StreamGeometry();
				using (StreamGeometryContext streamGeometryContext=streamGeometry.Open())
				{
					bool figureStarted=false;
					foreach (AbsorptionPoint point in absorptionPoints)
					{
						double x=TimeToX(point.Time);
						// Maps a value to y: with plotMid 100, plotHalf 100 and half range 100, a
						// value of 50 gives y 50; a value of 150 gives -50 and is cut off by the
						// clip.
						double y=plotMid-point.Value/halfRange*plotHalf;
						if (!figureStarted)
						{
							streamGeometryContext.BeginFigure(new Point(x,y),isFilled: false,isClosed: false);
							figureStarted=true;
						}
						else
						{
							streamGeometryContext.LineTo(new Point(x,y),isStroked: true,isSmoothJoin: false);
						}
					}
				}
				Freeze(streamGeometry);
				drawingContext.DrawGeometry(null,AbsorptionLinePen,streamGeometry);
			}
			if (strengthPoints.Count>0)
			{
				StreamGeometry streamGeometry=new StreamGeometry();
				using (StreamGeometryContext streamGeometryContext=streamGeometry.Open())
				{
					bool figureStarted=false;
					foreach (AbsorptionStrengthPoint point in strengthPoints)
					{
						double x=TimeToX(point.Time);
						// Strength is clamped to 0 through 100 before mapping, so its line never
						// goes below zero.
						double strength=Math.Clamp(point.Strength,0.0,100.0);
						double y=plotMid-strength/halfRange*plotHalf;
						if (!figureStarted)
						{
							streamGeometryContext.BeginFigure(new Point(x,y),isFilled: false,isClosed: false);
							figureStarted=true;
						}
						else
						{
							streamGeometryContext.LineTo(new Point(x,y),isStroked: true,isSmoothJoin: false);
						}
					}
				}
				Freeze(streamGeometry);
				drawingContext.DrawGeometry(null,AbsorptionStrengthLinePen,streamGeometry);
			}
			if (flowPoints.Count>0)
			{
				StreamGeometry streamGeometry=new StreamGeometry();
				using (StreamGeometryContext streamGeometryContext=streamGeometry.Open())
				{
					bool figureStarted=false;
					foreach (FlowPoint point in flowPoints)
					{
						double x=TimeToX(point.Time);
						double y=plotMid-point.Value/halfRange*plotHalf;
						if (!figureStarted)
						{
							streamGeometryContext.BeginFigure(new Point(x,y),isFilled: false,isClosed: false);
							figureStarted=true;
						}
						else
						{
							streamGeometryContext.LineTo(new Point(x,y),isStroked: true,isSmoothJoin: false);
						}
					}
				}
				Freeze(streamGeometry);
				drawingContext.DrawGeometry(null,FlowLinePen,streamGeometry);
			}
			if (intentionPoints.Count>0)
			{
				StreamGeometry streamGeometry=new StreamGeometry();
				using (StreamGeometryContext streamGeometryContext=streamGeometry.Open())
				{
					bool figureStarted=false;
					foreach (IntentionPoint point in intentionPoints)
					{
						double x=TimeToX(point.Time);
						double y=plotMid-point.Value/halfRange*plotHalf;
						if (!figureStarted)
						{
							streamGeometryContext.BeginFigure(new Point(x,y),isFilled: false,isClosed: false);
							figureStarted=true;
						}
						else
						{
							streamGeometryContext.LineTo(new Point(x,y),isStroked: true,isSmoothJoin: false);
						}
					}
				}
				Freeze(streamGeometry);
				drawingContext.DrawGeometry(null,LinePen,streamGeometry);
			}
		}
		finally
		{
			drawingContext.Pop();
		}
		// The right and bottom frame lines are drawn after the clip is removed, so they stay at
		// the plot edges.
		drawingContext.DrawLine(AxisFramePen,new Point(plotRight,plotTop),new Point(plotRight,plotBottom));
		drawingContext.DrawLine(AxisFramePen,new Point(plotLeft,plotBottom),new Point(plotRight,plotBottom));
		double axisLabelX=plotRight+4.0;
		// The three value labels are rebuilt only when the half range or the plot edges change;
		// otherwise the cached glyph runs are reused.
		if (_axisLabelCache==null||_axisCacheYHalfRange!=_yHalfRange||_axisCacheRight!=plotRight||_axisCacheTop!=plotTop||_axisCacheMid!=plotMid||_axisCacheBottom!=plotBottom)
		{
			// The label text is the half range rounded to a whole number with the invariant
			// culture, for example "+100" and "-100".
			string text=_yHalfRange.ToString("0",CultureInfo.InvariantCulture);
			double baselineOffset=Glyphs.GetBaselineOffset(AxisFontSize);
			// Top, zero and bottom labels; the zero label is raised by 5.5 so it sits roughly
			// centered on the zero line.
			_axisLabelCache=new(GlyphRun?, Brush)[3]
			{
				(BuildAxisGlyph("+"+text,axisLabelX,plotTop+1.0,baselineOffset),AxisTextBrush),
				(BuildAxisGlyph("0",axisLabelX,plotMid-5.5,baselineOffset),AxisTextBrush),
				(BuildAxisGlyph("-"+text,axisLabelX,plotBottom-AxisFontSize-2.0,baselineOffset),AxisTextBrush)
			};
			_axisCacheYHalfRange=_yHalfRange;
			_axisCacheRight=plotRight;
			_axisCacheTop=plotTop;
			_axisCacheMid=plotMid;
			_axisCacheBottom=plotBottom;
		}
		// A label whose glyph run could not be built is skipped instead of drawn.
		for (int i=0;i<_axisLabelCache.Length;i++)
		{
			(GlyphRun? Run, Brush Brush)=_axisLabelCache[i];
			if (Run!=null)
			{
				drawingContext.DrawGlyphRun(Brush,Run);
			}
		}
	}
	/// <summary>
	/// Converts a time to a plot x using the stored window start and width, with times outside the
	/// window pinned to the left or right edge.
	/// </summary>
	private double TimeToX(DateTime t)
	{
		double totalSeconds=WindowDuration.TotalSeconds;
		if (totalSeconds<=0.0)
		{
			return _plotLeft;
		}
		// With a 180 s window, a point 45 s after the window start gives a fraction of 0.25, which
		// is 82 units into a 328-wide plot.
		double fraction=(t-_windowStart).TotalSeconds/totalSeconds;
		if (fraction<0.0)
		{
			fraction=0.0;
		}
		else if (fraction>1.0)
		{
			fraction=1.0;
		}
		return _plotLeft+fraction*_plotWidth;
	}
	/// <summary>
	/// Redraws only the crosshair layer: a vertical line at CrosshairTime, a marker on each series
	/// at its nearest point, and a text label.
	/// </summary>
	private void RenderOverlay()
	{
		Glyphs.PixelsPerDip=_pixelsPerDip;
		using DrawingContext drawingContext=_overlayVisual.RenderOpen();
		// Opening the overlay and returning early clears the crosshair from earlier frames.
		if (!_hasPlot)
		{
			return;
		}
		DateTime? crosshairTime=CrosshairTime;
		if (!crosshairTime.HasValue)
		{
			return;
		}
		DateTime t=crosshairTime.Value;
		double crosshairX=TimeToX(t);
		// TimeToX pins out-of-window times to the edges, so a crosshair time outside the window is
		// drawn at the nearest edge.
		if (crosshairX<_plotLeft||crosshairX>_plotLeft+_plotWidth)
		{
			return;
		}
		// Each series is searched separately, so the markers can come from points at different
		// times while all of them are drawn on the crosshair line.
		IntentionPoint? intentionPoint=FindNearestPoint(t);
		FlowPoint? flowPoint=FindNearestFlowPoint(t);
		AbsorptionPoint? absorptionPoint=FindNearestAbsorptionPoint(t);
		AbsorptionStrengthPoint? absorptionStrengthPoint=FindNearestAbsorptionStrengthPoint(t);
		double plotBottom=_plotTop+_plotHeight;
		RectangleGeometry rectangleGeometry=new RectangleGeometry(new Rect(_plotLeft,_plotTop,_plotWidth,_plotHeight));
		Freeze(rectangleGeometry);
		drawingContext.PushClip(rectangleGeometry);
		try
		{
			drawingContext.DrawLine(CrosshairPen,new Point(crosshairX,_plotTop),new Point(crosshairX,plotBottom));
			double halfRange=((_yHalfRange>0.0) ? _yHalfRange : DefaultYHalfRange);
			if (absorptionPoint.HasValue)
			{
				AbsorptionPoint absorption=absorptionPoint.Value;
				double absorptionY=_plotMid-absorption.Value/halfRange*_plotHalf;
				// Off-scale values are pinned to the plot top or bottom, so their marker stays
				// visible at the edge.
				if (absorptionY<_plotTop)
				{
					absorptionY=_plotTop;
				}
				else if (absorptionY>_plotTop+_plotHeight)
				{
					absorptionY=_plotTop+_plotHeight;
				}
				drawingContext.DrawEllipse(AbsorptionBrush,null,new Point(crosshairX,absorptionY),2.5,2.5);
			}
			if (absorptionStrengthPoint.HasValue)
			{
				AbsorptionStrengthPoint strengthPoint=absorptionStrengthPoint.Value;
				double strength=Math.Clamp(strengthPoint.Strength,0.0,100.0);
				double strengthY=_plotMid-strength/halfRange*_plotHalf;
				if (strengthY<_plotTop)
				{
					strengthY=_plotTop;
				}
				else if (strengthY>_plotTop+_plotHeight)
				{
					strengthY=_plotTop+_plotHeight;
				}
				drawingContext.DrawEllipse(AbsorptionStrengthBrush,null,new Point(crosshairX,strengthY),2.2,2.2);
			}
			if (flowPoint.HasValue)
			{
				FlowPoint flow=flowPoint.Value;
				double flowY=_plotMid-flow.Value/halfRange*_plotHalf;
				if (flowY<_plotTop)
				{
					flowY=_plotTop;
				}
				else if (flowY>_plotTop+_plotHeight)
				{
					flowY=_plotTop+_plotHeight;
				}
				drawingContext.DrawEllipse(FlowBrush,null,new Point(crosshairX,flowY),2.5,2.5);
			}
			if (intentionPoint.HasValue)
			{
				IntentionPoint intention=intentionPoint.Value;
				double intentionY=_plotMid-intention.Value/halfRange*_plotHalf;
				if (intentionY<_plotTop)
				{
					intentionY=_plotTop;
				}
				else if (intentionY>_plotTop+_plotHeight)
				{
					intentionY=_plotTop+_plotHeight;
				}
				// Positive or zero intention is drawn green and anything else red; a NaN value
				// fails the >= test and is drawn red.
				Brush brush=((!(intention.Value>=0.0)) ? BearBrush : BullBrush);
				drawingContext.DrawEllipse(brush,null,new Point(crosshairX,intentionY),3.0,3.0);
			}
		}
		finally
		{
			drawingContext.Pop();
		}
		// With no point in any series, only the vertical line is drawn and no label.
		if (!intentionPoint.HasValue&&!flowPoint.HasValue&&!absorptionPoint.HasValue&&!absorptionStrengthPoint.HasValue)
		{
			return;
		}
		// The cursor position is passed only while the mouse is over the control; a crosshair
		// driven through the binding uses default placement.
		Point? pointerAvoid=(IsMouseOver ? new Point?(_lastPointerPos) : null);
		DrawCrosshairLabel(drawingContext,crosshairX,intentionPoint,flowPoint,absorptionPoint,absorptionStrengthPoint,pointerAvoid);
	}
	/// <summary>
	/// Builds up to five text rows from the nearest values, sizes a box around them and places it
	/// beside the crosshair, moving it away from the cursor when needed.
	/// </summary>
	private void DrawCrosshairLabel(DrawingContext dc,double cx,IntentionPoint? pt,FlowPoint? flowAtT,AbsorptionPoint? absAtT,AbsorptionStrengthPoint? strAtT,Point? pointerAvoid)
	{
		LabelRow? intentionRow=null;
		LabelRow? timeRow=null;
		LabelRow? flowRow=null;
		LabelRow? absorptionRow=null;
		LabelRow? strengthRow=null;
		// The headline is the first series present in the order intention, flow, absorption,
		// strength; only the headline gets the larger 11-point font and the time row.
		bool flowIsHeadline=!pt.HasValue&&flowAtT.HasValue;
		bool absorptionIsHeadline=!pt.HasValue&&!flowAtT.HasValue&&absAtT.HasValue;
		bool strengthIsHeadline=!pt.HasValue&&!flowAtT.HasValue&&!absAtT.HasValue&&strAtT.HasValue;
		if (pt.HasValue)
		{
			IntentionPoint intention=pt.Value;
			string intentionText="int "+((intention.Value>=0.0) ? "+" : "")+intention.Value.ToString("0",CultureInfo.InvariantCulture);
			Brush brush=((intention.Value>=0.0) ? BullBrush : BearBrush);
			intentionRow=new LabelRow(intentionText,11.0,brush,true);
			// Confidence is shown as a whole percent, so 0.734 becomes "conf 73%" and is followed
			// by the point's time.
			string confidenceText=(intention.Confidence*100.0).ToString("0",CultureInfo.InvariantCulture)+"%";
			string timeText=intention.Time.ToString("HH:mm:ss",CultureInfo.InvariantCulture);
			timeRow=new LabelRow("conf "+confidenceText+"  "+timeText,10.0,AxisTextBrush,false);
		}
		if (flowAtT.HasValue)
		{
			FlowPoint flow=flowAtT.Value;
			string flowText="flow "+((flow.Value>=0.0) ? "+" : "")+flow.Value.ToString("0",CultureInfo.InvariantCulture);
			double fontSize=(flowIsHeadline ? 11.0 : 10.0);
			flowRow=new LabelRow(flowText,fontSize,FlowBrush,flowIsHeadline);
			if (flowIsHeadline)
			{
				string timeText=flow.Time.ToString("HH:mm:ss",CultureInfo.InvariantCulture);
				timeRow=new LabelRow(timeText,10.0,AxisTextBrush,false);
			}
		}
		if (absAtT.HasValue)
		{
			AbsorptionPoint absorption=absAtT.Value;
			string absorptionText="abs "+((absorption.Value>=0.0) ? "+" : "")+absorption.Value.ToString("0",CultureInfo.InvariantCulture);
			double fontSize=(absorptionIsHeadline ? 11.0 : 10.0);
			absorptionRow=new LabelRow(absorptionText,fontSize,AbsorptionBrush,absorptionIsHeadline);
			if (absorptionIsHeadline)
			{
				string timeText=absorption.Time.ToString("HH:mm:ss",CultureInfo.InvariantCulture);
				timeRow=new LabelRow(timeText,10.0,AxisTextBrush,false);
			}
		}
		if (strAtT.HasValue)
		{
			AbsorptionStrengthPoint strengthPoint=strAtT.Value;
			string strengthText="str "+strengthPoint.Strength.ToString("0",CultureInfo.InvariantCulture);
			double fontSize=(strengthIsHeadline ? 11.0 : 10.0);
			strengthRow=new LabelRow(strengthText,fontSize,AbsorptionStrengthBrush,strengthIsHeadline);
			if (strengthIsHeadline)
			{
				string timeText=strengthPoint.Time.ToString("HH:mm:ss",CultureInfo.InvariantCulture);
				timeRow=new LabelRow(timeText,10.0,AxisTextBrush,false);
			}
		}
		// Rows start with the headline and its time row, then the lower-priority series that have
		// points; a series above the headline never has a point here.
		List<LabelRow> rows=new List<LabelRow>(5);
		if (strengthIsHeadline)
		{
			if (strengthRow.HasValue)
			{
				rows.Add(strengthRow.Value);
			}
			if (timeRow.HasValue)
			{
				rows.Add(timeRow.Value);
			}
		}
		else if (absorptionIsHeadline)
		{
			if (absorptionRow.HasValue)
			{
				rows.Add(absorptionRow.Value);
			}
			if (timeRow.HasValue)
			{
				rows.Add(timeRow.Value);
			}
			if (strengthRow.HasValue)
			{
				rows.Add(strengthRow.Value);
			}
		}
		else if (flowIsHeadline)
		{
			if (flowRow.HasValue)
			{
				rows.Add(flowRow.Value);
			}
			if (timeRow.HasValue)
			{
				rows.Add(timeRow.Value);
			}
			if (absorptionRow.HasValue)
			{
				rows.Add(absorptionRow.Value);
			}
			if (strengthRow.HasValue)
			{
				rows.Add(strengthRow.Value);
			}
		}
		else
		{
			if (intentionRow.HasValue)
			{
				rows.Add(intentionRow.Value);
			}
			if (timeRow.HasValue)
			{
				rows.Add(timeRow.Value);
			}
			if (flowRow.HasValue)
			{
				rows.Add(flowRow.Value);
			}
			if (absorptionRow.HasValue)
			{
				rows.Add(absorptionRow.Value);
			}
			if (strengthRow.HasValue)
			{
				rows.Add(strengthRow.Value);
			}
		}
		// Height is 8 plus the row heights plus 2 between rows, and width is the widest row plus
		// 12; text starts 6 in from the left and 3 down from the top.
		double textWidth=0.0;
		double labelHeight=8.0;
		for (int i=0;i<rows.Count;i++)
		{
			textWidth=Math.Max(textWidth,rows[i].Width);
			labelHeight+=rows[i].Height+((i==0) ? 0 : 2);
		}
		double labelWidth=textWidth+12.0;
		double plotRight=_plotLeft+_plotWidth;
		double plotBottom=_plotTop+_plotHeight;
		bool pointerInPlot=false;
		if (pointerAvoid.HasValue)
		{
			Point pointer=pointerAvoid.Value;
			pointerInPlot=pointer.X>=_plotLeft&&pointer.X<=plotRight&&pointer.Y>=_plotTop&&pointer.Y<=plotBottom;
		}
		// The label goes 8 to the right of the crosshair unless it would cross the plot's right
		// edge: with cx 500, width 100 and right edge 550 it moves to 392.
		double labelX=cx+8.0;
		if (labelX+labelWidth>plotRight)
		{
			labelX=cx-8.0-labelWidth;
		}
		if (labelX<_plotLeft)
		{
			labelX=_plotLeft;
		}
		double labelY=_plotTop+2.0;
		// With the cursor in the plot, ten positions are tried in order (top, bottom, beside the
		// cursor, then the plot corners), and the first one that misses the cursor box is used.
		if (pointerInPlot)
		{
			Point pointer=pointerAvoid!.Value;
			(double, double)[] candidates=new(double, double)[10]
			{
				(cx+8.0,_plotTop+2.0),
				(cx-8.0-labelWidth,_plotTop+2.0),
				(cx+8.0,plotBottom-labelHeight-2.0),
				(cx-8.0-labelWidth,plotBottom-labelHeight-2.0),
				(cx+8.0,pointer.Y+CrosshairLabelCursorClearance),
				(cx+8.0,pointer.Y-labelHeight-CrosshairLabelCursorClearance),
				(cx-8.0-labelWidth,pointer.Y+CrosshairLabelCursorClearance),
				(cx-8.0-labelWidth,pointer.Y-labelHeight-CrosshairLabelCursorClearance),
				(_plotLeft+2.0,_plotTop+2.0),
				(plotRight-labelWidth-2.0,_plotTop+2.0)
			};
			bool placed=false;
			// Each candidate is first moved inside the plot on all four sides, so it is tested
			// where it would actually be drawn.
			for (int j=0;j<candidates.Length;j++)
			{
				(double, double) candidate=candidates[j];
				double candidateX=candidate.Item1;
				double candidateY=candidate.Item2;
				if (candidateX<_plotLeft)
				{
					candidateX=_plotLeft;
				}
				if (candidateY<_plotTop)
				{
					candidateY=_plotTop;
				}
				if (candidateX+labelWidth>plotRight)
				{
					candidateX=plotRight-labelWidth;
				}
				if (candidateY+labelHeight>plotBottom)
				{
					candidateY=plotBottom-labelHeight;
				}
				if (!LabelHitsCursorBox(new Rect(candidateX,candidateY,labelWidth,labelHeight),pointer))
				{
					labelX=candidateX;
					labelY=candidateY;
					placed=true;
					break;
				}
			}
			// When every candidate hits the cursor, the label goes in the corner diagonally
			// opposite the cursor's quadrant.
			if (!placed)
			{
				labelX=((pointer.X<_plotLeft+_plotWidth/2.0) ? (plotRight-labelWidth-2.0) : (_plotLeft+2.0));
				labelY=((pointer.Y<_plotTop+_plotHeight/2.0) ? (plotBottom-labelHeight-2.0) : (_plotTop+2.0));
			}
		}
		Rect rect=new Rect(labelX,labelY,labelWidth,labelHeight);
		dc.DrawRectangle(CrosshairLabelBg,CrosshairLabelBorderPen,rect);
		// Each row's glyph run is positioned by its baseline offset and then moved down by its
		// line height plus a 2-unit gap.
		double rowY=labelY+3.0;
		for (int k=0;k<rows.Count;k++)
		{
			if (k>0)
			{
				rowY+=2.0;
			}
			LabelRow labelRow=rows[k];
			GlyphRunHelper glyphRunHelper=(labelRow.Bold ? GlyphsBold : Glyphs);
			GlyphRun? glyphRun=glyphRunHelper.Create(labelRow.Text,labelRow.FontSize,new Point(labelX+6.0,rowY+glyphRunHelper.GetBaselineOffset(labelRow.FontSize)));
			if (glyphRun!=null)
			{
				dc.DrawGlyphRun(labelRow.Brush,glyphRun);
			}
			rowY+=labelRow.Height;
		}
	}
	/// <summary>
	/// The cursor box is a 24 by 24 square centered on the pointer, which is the clearance of 12 on
	/// each side.
	/// </summary>
	private static bool LabelHitsCursorBox(Rect label,Point cursor)
	{
		Rect rect=new Rect(cursor.X-CrosshairLabelCursorClearance,cursor.Y-CrosshairLabelCursorClearance,24.0,24.0);
		return label.IntersectsWith(rect);
	}
	/// <summary>
	/// Stores the position before updating the crosshair, so label placement uses the current
	/// cursor.
	/// </summary>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		_lastPointerPos=e.GetPosition(this);
		UpdateCrosshair(_lastPointerPos);
	}
	/// <summary>
	/// Sets the "no pointer" marker and removes the crosshair when the mouse leaves.
	/// </summary>
	protected override void OnMouseLeave(MouseEventArgs e)
	{
		base.OnMouseLeave(e);
		_lastPointerPos=new Point(double.NegativeInfinity,double.NegativeInfinity);
		ClearCrosshair();
	}
	/// <summary>
	/// The mouse wheel zooms around the fixed window end: in the right gutter it changes the value
	/// half range, elsewhere it changes the window length.
	/// </summary>
	protected override void OnMouseWheel(MouseWheelEventArgs e)
	{
		base.OnMouseWheel(e);
		if (e.Delta==0)
		{
			return;
		}
		double actualWidth=base.ActualWidth;
		double actualHeight=base.ActualHeight;
		if (actualWidth<=4.0||actualHeight<=4.0)
		{
			return;
		}
		Point position=e.GetPosition(this);
		// Scrolling up divides by 1.15 to zoom in and scrolling down multiplies by 1.15 to zoom
		// out.
		double scale=((e.Delta>0) ? 1.0/YZoomStep : YZoomStep);
		if (position.X>actualWidth-PlotRightPad)
		{
			double newHalfRange=_yHalfRange*scale;
			if (newHalfRange<MinYHalfRange)
			{
				newHalfRange=MinYHalfRange;
			}
			if (newHalfRange>MaxYHalfRange)
			{
				newHalfRange=MaxYHalfRange;
			}
			// The value is rounded to a whole number after clamping: 100/1.15 is 86.96 and becomes
			// 87, and 5×1.15 is 5.75 and becomes 6.
			newHalfRange=Math.Round(newHalfRange);
			if (newHalfRange<MinYHalfRange)
			{
				newHalfRange=MinYHalfRange;
			}
			// When clamping or rounding leaves the value the same, for example zooming out past
			// 100, no redraw is queued.
			if (Math.Abs(newHalfRange-_yHalfRange)<1E-09)
			{
				e.Handled=true;
				return;
			}
			_yHalfRange=newHalfRange;
			ScheduleRender();
		}
		else
		{
			// From the default 180 s, scrolling up gives about 156.5 s; setting WindowDuration
			// redraws through its callback and writes back through the two-way binding.
			double newWindowSeconds=WindowDuration.TotalSeconds*scale;
			if (newWindowSeconds<MinWindowSeconds)
			{
				newWindowSeconds=MinWindowSeconds;
			}
			if (newWindowSeconds>MaxWindowSeconds)
			{
				newWindowSeconds=MaxWindowSeconds;
			}
			WindowDuration=TimeSpan.FromSeconds(newWindowSeconds);
		}
		e.Handled=true;
	}
	/// <summary>
	/// A double click resets the value scale and goes back to following the clock; a redraw is
	/// queued only when something changed.
	/// </summary>
	protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
	{
		base.OnMouseLeftButtonDown(e);
		if (e.ClickCount>=2)
		{
			bool changed=false;
			if (Math.Abs(_yHalfRange-DefaultYHalfRange)>1E-09)
			{
				_yHalfRange=DefaultYHalfRange;
				changed=true;
			}
			if (ManualXEnd.HasValue)
			{
				ManualXEnd=null;
				changed=true;
			}
			if (changed)
			{
				ScheduleRender();
			}
			e.Handled=true;
		}
	}
	/// <summary>
	/// Converts the pointer x to a time, snaps it to the nearest intention point when one exists,
	/// publishes that time through CrosshairTime and redraws the overlay.
	/// </summary>
	private void UpdateCrosshair(Point pos)
	{
		// A pointer outside the last rendered plot, or no plot at all, removes the crosshair.
		if (!_hasPlot||pos.X<_plotLeft||pos.X>_plotLeft+_plotWidth||pos.Y<_plotTop||pos.Y>_plotTop+_plotHeight)
		{
			ClearCrosshair();
			return;
		}
		double totalSeconds=WindowDuration.TotalSeconds;
		if (totalSeconds<=0.0||_plotWidth<=0.0)
		{
			ClearCrosshair();
			return;
		}
		double fraction=(pos.X-_plotLeft)/_plotWidth;
		if (fraction<0.0)
		{
			fraction=0.0;
		}
		else if (fraction>1.0)
		{
			fraction=1.0;
		}
		// For example, x 164 in a 328-wide plot over a 180 s window gives windowStart + 90 s.
		DateTime pointerTime=_windowStart+TimeSpan.FromSeconds(fraction*totalSeconds);
		IntentionPoint? intentionPoint=FindNearestPoint(pointerTime);
		// Without intention points the raw pointer time is used, so the other series still get
		// markers.
		DateTime snappedTime=(intentionPoint.HasValue ? intentionPoint.Value.Time : pointerTime);
		_isSettingCrosshairLocally=true;
		try
		{
			CrosshairTime=snappedTime;
		}
		finally
		{
			_isSettingCrosshairLocally=false;
		}
		RenderOverlay();
	}
	/// <summary>
	/// Lower-bound binary search for the first point at or after t, then a check of the point
	/// before it; the other three FindNearest methods follow the same steps on their own lists.
	/// </summary>
	private IntentionPoint? FindNearestPoint(DateTime t)
	{
		List<IntentionPoint>? renderedPoints=_renderedPoints;
		if (renderedPoints==null||renderedPoints.Count==0)
		{
			return null;
		}
		int low=0;
		int high=renderedPoints.Count-1;
		while (low<high)
		{
			// Addition binds tighter than the shift, so this is (low + high) / 2.
			int mid=low+high>>1;
			if (renderedPoints[mid].Time<t)
			{
				low=mid+1;
			}
			else
			{
				high=mid;
			}
		}
		// When t is after every point, low stops at the last index. A tie goes to the later point:
		// with times 10, 20 and 30, t = 25 returns 30, and t = 24 returns 20.
		int index=low;
		if (index>0)
		{
			IntentionPoint before=renderedPoints[index-1];
			IntentionPoint after=renderedPoints[index];
			if ((t-before.Time).Duration()<(after.Time-t).Duration())
			{
				index--;
			}
		}
		return renderedPoints[index];
	}
	/// <summary>
	/// Same nearest-time search as FindNearestPoint, applied to the flow list.
	/// </summary>
	private FlowPoint? FindNearestFlowPoint(DateTime t)
	{
		List<FlowPoint>? renderedFlowPoints=_renderedFlowPoints;
		if (renderedFlowPoints==null||renderedFlowPoints.Count==0)
		{
			return null;
		}
		int low=0;
		int high=renderedFlowPoints.Count-1;
		while (low<high)
		{
			int mid=low+high>>1;
			if (renderedFlowPoints[mid].Time<t)
			{
				low=mid+1;
			}
			else
			{
				high=mid;
			}
		}
		int index=low;
		if (index>0)
		{
			FlowPoint before=renderedFlowPoints[index-1];
			FlowPoint after=renderedFlowPoints[index];
			if ((t-before.Time).Duration()<(after.Time-t).Duration())
			{
				index--;
			}
		}
		return renderedFlowPoints[index];
	}
	/// <summary>
	/// Same nearest-time search as FindNearestPoint, applied to the absorption list.
	/// </summary>
	private AbsorptionPoint? FindNearestAbsorptionPoint(DateTime t)
	{
		List<AbsorptionPoint>? renderedAbsorptionPoints=_renderedAbsorptionPoints;
		if (renderedAbsorptionPoints==null||renderedAbsorptionPoints.Count==0)
		{
			return null;
		}
		int low=0;
		int high=renderedAbsorptionPoints.Count-1;
		while (low<high)
		{
			int mid=low+high>>1;
			if (renderedAbsorptionPoints[mid].Time<t)
			{
				low=mid+1;
			}
			else
			{
				high=mid;
			}
		}
		int index=low;
		if (index>0)
		{
			AbsorptionPoint before=renderedAbsorptionPoints[index-1];
			AbsorptionPoint after=renderedAbsorptionPoints[index];
			if ((t-before.Time).Duration()<(after.Time-t).Duration())
			{
				index--;
			}
		}
		return renderedAbsorptionPoints[index];
	}
	/// <summary>
	/// Same nearest-time search as FindNearestPoint, applied to the strength list.
	/// </summary>
	private AbsorptionStrengthPoint? FindNearestAbsorptionStrengthPoint(DateTime t)
	{
		List<AbsorptionStrengthPoint>? renderedAbsorptionStrengthPoints=_renderedAbsorptionStrengthPoints;
		if (renderedAbsorptionStrengthPoints==null||renderedAbsorptionStrengthPoints.Count==0)
		{
			return null;
		}
		int low=0;
		int high=renderedAbsorptionStrengthPoints.Count-1;
		while (low<high)
		{
			int mid=low+high>>1;
			if (renderedAbsorptionStrengthPoints[mid].Time<t)
			{
				low=mid+1;
			}
			else
			{
				high=mid;
			}
		}
		int index=low;
		if (index>0)
		{
			AbsorptionStrengthPoint before=renderedAbsorptionStrengthPoints[index-1];
			AbsorptionStrengthPoint after=renderedAbsorptionStrengthPoints[index];
			if ((t-before.Time).Duration()<(after.Time-t).Duration())
			{
				index--;
			}
		}
		return renderedAbsorptionStrengthPoints[index];
	}
	/// <summary>
	/// Does nothing when no crosshair is set, so repeated mouse moves outside the plot do not
	/// redraw the overlay.
	/// </summary>
	private void ClearCrosshair()
	{
		if (CrosshairTime.HasValue)
		{
			_isSettingCrosshairLocally=true;
			try
			{
				CrosshairTime=null;
			}
			finally
			{
				_isSettingCrosshairLocally=false;
			}
			RenderOverlay();
		}
	}
	private void DrawAxisLabel(DrawingContext dc,string text,double x,double y)
	{
		double textWidth=Glyphs.MeasureWidth(text,AxisFontSize);
		double labelX=Math.Min(x,base.ActualWidth-textWidth-2.0);
		if (labelX<x)
		{
			labelX=x;
		}
		GlyphRun? glyphRun=Glyphs.Create(text,AxisFontSize,new Point(labelX,y+Glyphs.GetBaselineOffset(AxisFontSize)));
		if (glyphRun!=null)
		{
			dc.DrawGlyphRun(AxisTextBrush,glyphRun);
		}
	}
	/// <summary>
	/// Builds one value label at the given top y. Any position below x is raised back to x, so the
	/// text always starts at x.
	/// </summary>
	private GlyphRun? BuildAxisGlyph(string text,double x,double y,double baselineOffset)
	{
		double textWidth=Glyphs.MeasureWidth(text,AxisFontSize);
		double labelX=Math.Min(x,base.ActualWidth-textWidth-2.0);
		if (labelX<x)
		{
			labelX=x;
		}
		return Glyphs.Create(text,AxisFontSize,new Point(labelX,y+baselineOffset));
	}
	/// <summary>
	/// Freezes and returns the object, so frozen brushes, pens and geometries can be declared in
	/// one expression.
	/// </summary>
	private static T Freeze<T>(T f) where T : Freezable
	{
		f.Freeze();
		return f;
	}
	/// <summary>
	/// One label line; Width and Height are measured each time they are read, using the same glyph
	/// helper for bold and regular rows.
	/// </summary>
	private readonly record struct LabelRow(string Text,double FontSize,Brush Brush,bool Bold)
	{
		public double Width=>(Bold ? GlyphsBold : Glyphs).MeasureWidth(Text,FontSize);
		public double Height=>(Bold ? GlyphsBold : Glyphs).GetLineHeight(FontSize);
	}
}
