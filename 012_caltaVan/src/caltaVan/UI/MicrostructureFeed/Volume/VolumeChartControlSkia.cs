using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BaseUtils.Markets;
using SkiaSharp;
using caltaVan.UI.MicrostructureFeed.Skia;

namespace caltaVan.UI.MicrostructureFeed.Volume
{
	// =========================================================================
	// VolumeChartControlSkia — time-bucketed volume strip drawn with Skia
	// =========================================================================
	//
	// Trades inside the visible window are grouped into time buckets and
	// split into five categories (above ask, at ask, inside, at bid, below
	// bid). Ask-side volume stacks above the zero line, bid-side volume
	// below it, and inside volume straddles the zero line half up / half
	// down (odd sizes put the extra unit above).
	//
	// The static chart is recorded into a cached SKPicture that is rebuilt
	// only when marked dirty (size, data, window, preference or DPI change,
	// plus a live ticker while the window is not frozen on ManualXEnd).
	// The crosshair, the Y value tag and the tooltip are drawn as an
	// overlay on every paint.
	//
	// Interaction: the mouse wheel over the right axis strip zooms Y, over
	// the plot it zooms WindowDuration in (1 / 1.15) or out (1.15);
	// double-click clears the manual Y zoom and ManualXEnd.
	public sealed partial class VolumeChartControlSkia : SkiaCanvasElement
	{
		private const double PlotLeftPad = 0.0;
		private const double PlotRightPad = 72.0;
		private const double PlotTopPad = 0.0;
		private const double PlotBottomPad = 4.0;
		private const double AxisFontSize = 11.0;
		private const double FutureGapPx = 50.0;
		private const double TargetBucketPx = 4.0;
		private const double MinBucketSeconds = 0.25;
		private const double CrosshairLabelCursorClearance = 12.0;

		public static readonly DependencyProperty TradesProperty =
			DependencyProperty.Register(
				nameof(Trades),
				typeof(IEnumerable),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnTradesChanged));

		public static readonly DependencyProperty TradeBucketsProperty =
			DependencyProperty.Register(
				nameof(TradeBuckets),
				typeof(IEnumerable),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnTradeBucketsChanged));

		public static readonly DependencyProperty WindowDurationProperty =
			DependencyProperty.Register(
				nameof(WindowDuration),
				typeof(TimeSpan),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					TimeSpan.FromMinutes(3),
					FrameworkPropertyMetadataOptions.AffectsRender
						| FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		public static readonly DependencyProperty ManualXEndProperty =
			DependencyProperty.Register(
				nameof(ManualXEnd),
				typeof(DateTime?),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					null,
					FrameworkPropertyMetadataOptions.AffectsRender
						| FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		private bool _isSettingCrosshairLocally;
		private double? _crosshairY;
		private long _yManualMax;
		private readonly DispatcherTimer _liveTicker;

		public VolumeChartControlSkia()
		{
			// Live ticker keeps the "now" edge moving while not frozen on ManualXEnd.
			_liveTicker = new DispatcherTimer(DispatcherPriority.Render)
			{
				Interval = TimeSpan.FromMilliseconds(100),
			};
			_liveTicker.Tick += (_, _) =>
			{
				// A frozen window gets no time-driven rebuilds. Its contents change only through
				// property or size changes.
				if (!ManualXEnd.HasValue)
				{
					ScheduleFullRender();
				}
			};
			// The timer only runs while loaded. Stopping it on unload keeps it from triggering
			// renders on a detached control.
			Loaded += (_, _) => _liveTicker.Start();
			Unloaded += (_, _) => _liveTicker.Stop();
		}

		public static readonly DependencyProperty CrosshairTimeProperty =
			DependencyProperty.Register(
				nameof(CrosshairTime),
				typeof(DateTime?),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					null,
					FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					OnCrosshairTimeChanged));

		private static void OnCrosshairTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var vc = (VolumeChartControlSkia)d;
			// An external CrosshairTime write, for example from a linked chart, drops the local
			// horizontal line. A write made by UpdateCrosshair keeps it, because the flag is set
			// around that assignment.
			if (!vc._isSettingCrosshairLocally) vc._crosshairY = null;
			vc.Invalidate();
		}

		public DateTime? CrosshairTime
		{
			get => (DateTime?)GetValue(CrosshairTimeProperty);
			set => SetValue(CrosshairTimeProperty, value);
		}

		public static readonly DependencyProperty HomeSignalProperty =
			DependencyProperty.Register(
				nameof(HomeSignal),
				typeof(int),
				typeof(VolumeChartControlSkia),
				new PropertyMetadata(0, OnHomeSignalChanged));

		private static void OnHomeSignalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var vc = (VolumeChartControlSkia)d;
			// The home signal resets the manual Y zoom.
			vc._yManualMax = 0;
			vc.ScheduleFullRender();
		}

		public int HomeSignal
		{
			get => (int)GetValue(HomeSignalProperty);
			set => SetValue(HomeSignalProperty, value);
		}

		public static readonly DependencyProperty ShowFutureGapProperty =
			DependencyProperty.Register(
				nameof(ShowFutureGap),
				typeof(bool),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					true,
					FrameworkPropertyMetadataOptions.AffectsRender,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		public bool ShowFutureGap
		{
			get => (bool)GetValue(ShowFutureGapProperty);
			set => SetValue(ShowFutureGapProperty, value);
		}

		public static readonly DependencyProperty ShowAboveAskProperty =
			DependencyProperty.Register(
				nameof(ShowAboveAsk),
				typeof(bool),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					true,
					FrameworkPropertyMetadataOptions.AffectsRender,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		public bool ShowAboveAsk
		{
			get => (bool)GetValue(ShowAboveAskProperty);
			set => SetValue(ShowAboveAskProperty, value);
		}

		public static readonly DependencyProperty ShowAtAskProperty =
			DependencyProperty.Register(
				nameof(ShowAtAsk),
				typeof(bool),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					true,
					FrameworkPropertyMetadataOptions.AffectsRender,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		public bool ShowAtAsk
		{
			get => (bool)GetValue(ShowAtAskProperty);
			set => SetValue(ShowAtAskProperty, value);
		}

		public static readonly DependencyProperty ShowInsideProperty =
			DependencyProperty.Register(
				nameof(ShowInside),
				typeof(bool),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					true,
					FrameworkPropertyMetadataOptions.AffectsRender,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		public bool ShowInside
		{
			get => (bool)GetValue(ShowInsideProperty);
			set => SetValue(ShowInsideProperty, value);
		}

		public static readonly DependencyProperty ShowAtBidProperty =
			DependencyProperty.Register(
				nameof(ShowAtBid),
				typeof(bool),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					true,
					FrameworkPropertyMetadataOptions.AffectsRender,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		public bool ShowAtBid
		{
			get => (bool)GetValue(ShowAtBidProperty);
			set => SetValue(ShowAtBidProperty, value);
		}

		public static readonly DependencyProperty ShowBelowBidProperty =
			DependencyProperty.Register(
				nameof(ShowBelowBid),
				typeof(bool),
				typeof(VolumeChartControlSkia),
				new FrameworkPropertyMetadata(
					true,
					FrameworkPropertyMetadataOptions.AffectsRender,
					(d, _) => ((VolumeChartControlSkia)d).ScheduleFullRender()));

		public bool ShowBelowBid
		{
			get => (bool)GetValue(ShowBelowBidProperty);
			set => SetValue(ShowBelowBidProperty, value);
		}

		public IEnumerable Trades
		{
			get => (IEnumerable)GetValue(TradesProperty);
			set => SetValue(TradesProperty, value);
		}

		public IEnumerable TradeBuckets
		{
			get => (IEnumerable)GetValue(TradeBucketsProperty);
			set => SetValue(TradeBucketsProperty, value);
		}

		public TimeSpan WindowDuration
		{
			get => (TimeSpan)GetValue(WindowDurationProperty);
			set => SetValue(WindowDurationProperty, value);
		}

		public DateTime? ManualXEnd
		{
			get => (DateTime?)GetValue(ManualXEndProperty);
			set => SetValue(ManualXEndProperty, value);
		}

		private static void OnTradesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VolumeChartControlSkia self = (VolumeChartControlSkia)d;

			if (e.OldValue is INotifyCollectionChanged oldIn)
			{
				oldIn.CollectionChanged -= self.OnTradesCollectionChanged;
			}

			if (e.NewValue is INotifyCollectionChanged newIn)
			{
				newIn.CollectionChanged += self.OnTradesCollectionChanged;
			}

			self.ScheduleFullRender();
		}

		private static void OnTradeBucketsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VolumeChartControlSkia self = (VolumeChartControlSkia)d;

			if (e.OldValue is INotifyCollectionChanged oldIn)
			{
				oldIn.CollectionChanged -= self.OnTradesCollectionChanged;
			}

			if (e.NewValue is INotifyCollectionChanged newIn)
			{
				newIn.CollectionChanged += self.OnTradesCollectionChanged;
			}

			self.ScheduleFullRender();
		}

		/// <summary>
		/// This handler is shared by Trades and TradeBuckets. Each callback unhooks only the
		/// collection it previously subscribed, so replacing one collection leaves the other
		/// subscribed.
		/// </summary>
		private void OnTradesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ScheduleDataRender();
		}

		private void ScheduleFullRender()
		{
			_baseDirty = true;
			// Setting -1 cannot equal a real pixel edge, so the next data event after a forced
			// rebuild is never gated away before the rebuild stores a new edge.
			_lastBaseRebuildPixelEdge = -1L;
			Invalidate();
		}

		private void ScheduleDataRender()
		{
			// When ManualXEnd is set the chart's x-window is frozen, so
			// live data events do not rebuild the base picture.
			if (ManualXEnd.HasValue)
			{
				return;
			}

			// Pixel-edge bound: drop data events that fired before a new
			// visual pixel column has rolled into the right plot boundary.
			double plotWidth = ActualWidth - PlotLeftPad - PlotRightPad;
			if (plotWidth > 2.0)
			{
				double tickPerPixel = WindowDuration.Ticks / plotWidth;
				if (tickPerPixel > 0)
				{
					// This pixel edge has to be computed the same way as _lastBaseRebuildPixelEdge
					// at the end of RebuildBasePicture. If the divisor width differed, the gate
					// would never match and every data event would rebuild the picture. This
					// divisor leaves out the future gap while the stored one includes it, so the
					// two agree only when there is no gap.
					long currentPixelEdge = (long)(DateTime.Now.Ticks / tickPerPixel);
					// This gate only drops rebuilds triggered by collection changes. The live
					// ticker and property changes still go through ScheduleFullRender, and that
					// resets the stored edge to -1.
					if (currentPixelEdge == _lastBaseRebuildPixelEdge) return;
				}
			}

			ScheduleFullRender();
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			ScheduleFullRender();
		}

		protected override void OnDpiChangedInvalidateCaches()
		{
			// A new DPI scale invalidates the cached picture.
			_baseDirty = true;
			DisposePicture();
		}

		private void DisposePicture()
		{
			_basePicture?.Dispose();
			_basePicture = null;
		}

		// Reused colours and paints.
		static readonly SKColor BackgroundColor = new SKColor(30, 30, 30);
		static readonly SKColor ZeroColor = new SKColor(144, 144, 144);
		static readonly SKColor GuideColor = new SKColor(58, 58, 58);
		static readonly SKColor AxisTextColor = new SKColor(160, 160, 160);
		static readonly SKColor AxisFrameColor = new SKColor(58, 58, 58);
		static readonly SKColor CrosshairLineColor = new SKColor(224, 224, 224, 160);
		static readonly SKColor CrosshairLabelBg = new SKColor(38, 38, 38, 232);
		static readonly SKColor CrosshairLabelBorder = new SKColor(85, 85, 85);
		static readonly SKColor AboveAskColor = new SKColor(80, 224, 112);
		static readonly SKColor AtAskColor = new SKColor(51, 199, 85);
		static readonly SKColor InsideColor = new SKColor(168, 148, 58);
		static readonly SKColor AtBidColor = new SKColor(224, 90, 62);
		static readonly SKColor BelowBidColor = new SKColor(255, 66, 106);

		static SKTypeface LabelTypeface => SkiaTypography.BaselGroteskBook;

		readonly SKPaint _bgPaint = new SKPaint
		{
			IsAntialias = false,
			Style = SKPaintStyle.Fill,
			Color = BackgroundColor,
		};
		readonly SKPaint _zeroPaint = new SKPaint
		{
			IsAntialias = false,
			Style = SKPaintStyle.Stroke,
			Color = ZeroColor,
			StrokeWidth = 1.0f,
		};
		readonly SKPaint _guidePaint = new SKPaint
		{
			IsAntialias = true,
			Style = SKPaintStyle.Stroke,
			Color = GuideColor,
			StrokeWidth = 1.0f,
			PathEffect = SKPathEffect.CreateDash(new float[] { 3f, 3f }, 0f),
		};
		readonly SKPaint _axisFramePaint = new SKPaint
		{
			IsAntialias = false,
			Style = SKPaintStyle.Stroke,
			Color = AxisFrameColor,
			StrokeWidth = 0.5f,
		};
		readonly SKPaint _crosshairPaint = new SKPaint
		{
			IsAntialias = true,
			Style = SKPaintStyle.Stroke,
			Color = CrosshairLineColor,
			StrokeWidth = 0.8f,
			PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 3f }, 0f),
		};
		readonly SKPaint _labelBgPaint = new SKPaint
		{
			IsAntialias = false,
			Style = SKPaintStyle.Fill,
			Color = CrosshairLabelBg,
		};
		readonly SKPaint _labelBorderPaint = new SKPaint
		{
			IsAntialias = false,
			Style = SKPaintStyle.Stroke,
			Color = CrosshairLabelBorder,
			StrokeWidth = 1f,
		};
		readonly SKPaint _textPaint = new SKPaint
		{
			IsAntialias = true,
			Color = AxisTextColor,
		};
		readonly SKPaint _columnPaint = new SKPaint
		{
			IsAntialias = false,
			Style = SKPaintStyle.Fill,
		};

		SKPicture _basePicture;

		// Plot geometry captured during base rebuild so the overlay can
		// reuse it without retaking ActualWidth/Height lookups in the
		// per-mouse-move path.
		double _plotLeft, _plotTop, _plotWidth, _plotHeight, _plotMid;
		DateTime _windowStart, _windowEnd;
		bool _hasPlot;

		// Per-bucket aggregation cache for crosshair readout. One slot
		// per bucket column; overwritten on every base rebuild.
		long _bucketTicks;
		long _firstBucketTicks;
		int _bucketCount;
		long[] _bucketAboveAsk, _bucketAtAsk, _bucketInside, _bucketAtBid, _bucketBelowBid;
		long _yMaxVolume;

		// Right-boundary line at "now" separates real columns from the
		// future gap.
		readonly SKPaint _nowBoundaryPaint = new SKPaint
		{
			IsAntialias = true,
			Style = SKPaintStyle.Stroke,
			Color = new SKColor(160, 160, 160, 112),
			StrokeWidth = 0.8f,
			PathEffect = SKPathEffect.CreateDash(new float[] { 2f, 3f }, 0f),
		};

		// Dirty flag for the cached base picture.
		bool _baseDirty = true;

		Point _lastPointerPos = new Point(double.NegativeInfinity, double.NegativeInfinity);

		// Tracks the last-rebuild pixel-edge bound for the data-tick gate.
		long _lastBaseRebuildPixelEdge = -1L;

		protected override void OnPrepareFrame(double widthDip, double heightDip)
		{
			// Tiny surfaces keep the previous picture and stay dirty, so the picture is rebuilt
			// once the size becomes usable.
			if (widthDip <= 4 || heightDip <= 4) return;

			if (_baseDirty || _basePicture == null)
			{
				using (ChartRenderProfiler.BeginFrame("VolumeChart.Skia.Base"))
				{
					RebuildBasePicture(widthDip, heightDip);
					_baseDirty = false;
				}
			}
		}

		protected override void OnPaintSurface(SKCanvas canvas, double widthDip, double heightDip)
		{
			using (ChartRenderProfiler.BeginFrame("VolumeChart.Skia.Paint"))
			{
				if (widthDip <= 4 || heightDip <= 4) return;

				if (_basePicture != null)
				{
					canvas.DrawPicture(_basePicture);
				}

				using (ChartRenderProfiler.BeginFrame("VolumeChart.Skia.Overlay"))
				{
					RenderOverlay(canvas);
				}
			}
		}

		private void RebuildBasePicture(double widthDip, double heightDip)
		{
			DisposePicture();

			// PlotRightPad reserves the strip on the right for the axis
			// labels and the value tag.
			double plotLeft = PlotLeftPad;
			double plotRight = widthDip - PlotRightPad;
			double plotTop = PlotTopPad;
			double plotBottom = heightDip - PlotBottomPad;
			double plotWidth = plotRight - plotLeft;
			double plotHeight = plotBottom - plotTop;

			_hasPlot = false;
			_bucketAboveAsk = null;
			_bucketAtAsk = null;
			_bucketInside = null;
			_bucketAtBid = null;
			_bucketBelowBid = null;
			_bucketCount = 0;
			_yMaxVolume = 0;

			if (plotWidth <= 4 || plotHeight <= 4)
			{
				return;
			}

			DateTime now = ManualXEnd ?? DateTime.Now;
			DateTime windowStart = now - WindowDuration;
			// While live, "now" sits FutureGapPx inside the plot's right
			// boundary when ShowFutureGap is on and the plot is wider than
			// 100 px; when ManualXEnd is set the gap collapses to 0 so the
			// frozen window fills the plot edge-to-edge.
			double futureGapPx;
			if (ManualXEnd.HasValue)
			{
				futureGapPx = 0;
			}
			else
			{
				// The gap is dropped on plots of 100 px or less, so it cannot eat most of a narrow
				// plot.
				futureGapPx = ShowFutureGap && plotWidth > 100 ? FutureGapPx : 0.0;
			}
			double effectivePlotRight = plotRight - futureGapPx;
			double effectivePlotWidth = effectivePlotRight - plotLeft;

			// MidY always = centerline of the plot.
			double midY = (plotTop + plotBottom) / 2.0;

			// Aim for roughly TargetBucketPx pixels per bucket, at least 8
			// buckets, then snap to a nice bucket width.
			double minBarWidth = 1.0;
			// Flooring the window at one second keeps the bucket size positive when WindowDuration
			// is zero or negative.
			double windowSeconds = Math.Max(minBarWidth, WindowDuration.TotalSeconds);
			// Example: an effective plot width of 400 px gives 100 useful columns. A 3-minute
			// window then wants 1.8 s per bucket, which snaps to 2 s, for about 90 columns.
			int useful = (int)(effectivePlotWidth / TargetBucketPx);
			// Narrow plots still get at least 8 buckets, so columns may end up thinner than
			// TargetBucketPx.
			if (useful < 8) useful = 8;
			double desired = windowSeconds / useful;
			double bucketSeconds = SnapBucketSeconds(Math.Max(MinBucketSeconds, desired));

			long bucketTicks = (long)(bucketSeconds * TimeSpan.TicksPerSecond);
			if (bucketTicks <= 0) bucketTicks = 1;

			// Bucket boundaries lock to absolute multiples of the bucket
			// width so they stay put as the window rolls.
			long firstBucketStart = windowStart.Ticks / bucketTicks * bucketTicks;
			long lastBucketEnd = now.Ticks / bucketTicks * bucketTicks;
			// The +1 includes the partial bucket that holds "now". Example: buckets from 10:00:02
			// to 10:03:02 at 2 s give 90 full steps plus one, so 91 columns.
			int bucketCount = (int)((lastBucketEnd - firstBucketStart) / bucketTicks) + 1;
			if (bucketCount < 1) bucketCount = 1;

			// Flat-array bucketization: five parallel long[] slots, one per
			// volume category.
			long[] bucketAboveAsk = new long[bucketCount];
			long[] bucketAtAsk = new long[bucketCount];
			long[] bucketInside = new long[bucketCount];
			long[] bucketAtBid = new long[bucketCount];
			long[] bucketBelowBid = new long[bucketCount];
			long maxBucketTotal = 0;

			if (Trades != null)
			{
				foreach (object obj in Trades)
				{
					// Each print lands in one category by its tick type;
					// any other tick type counts as inside.
					if (!(obj is ChartTradePrint trade)) continue;
					// Times equal to "now" are kept. Their bucket index is bucketCount - 1, the
					// partial column.
					if (trade.Time < windowStart || trade.Time > now) continue;

					long idx = (trade.Time.Ticks - firstBucketStart) / bucketTicks;
					if (idx < 0 || idx >= bucketCount) continue;

					int slot = (int)idx;
					int size = trade.Size;
					// Zero and negative sizes are skipped so they cannot reduce a column.
					if (size <= 0) continue;

					switch (trade.TickType)
					{
						case TradeTickType.AboveAsk:
							bucketAboveAsk[slot] += size;
							break;
						case TradeTickType.AtAsk:
							bucketAtAsk[slot] += size;
							break;
						case TradeTickType.AtBid:
							bucketAtBid[slot] += size;
							break;
						case TradeTickType.BelowBid:
							bucketBelowBid[slot] += size;
							break;
						default:
							bucketInside[slot] += size;
							break;
					}
				}
			}

			// Pre-aggregated buckets add their per-category sizes directly.
			if (TradeBuckets != null)
			{
				foreach (object obj in TradeBuckets)
				{
					if (!(obj is ChartTradeBucket bucket)) continue;
					if (bucket.Time < windowStart || bucket.Time > now) continue;

					long idx = (bucket.Time.Ticks - firstBucketStart) / bucketTicks;
					if (idx < 0 || idx >= bucketCount) continue;

					int slot = (int)idx;
					if (bucket.SizeAboveAsk > 0) bucketAboveAsk[slot] += bucket.SizeAboveAsk;
					if (bucket.SizeAtAsk > 0) bucketAtAsk[slot] += bucket.SizeAtAsk;
					if (bucket.SizeInside > 0) bucketInside[slot] += bucket.SizeInside;
					if (bucket.SizeAtBid > 0) bucketAtBid[slot] += bucket.SizeAtBid;
					if (bucket.SizeBelowBid > 0) bucketBelowBid[slot] += bucket.SizeBelowBid;
				}
			}

			for (int i = 0; i < bucketCount; i++)
			{
				// Stacked magnitude per side = sum selected buckets.
				long upSum = (ShowAboveAsk ? bucketAboveAsk[i] : 0L)
					+ (ShowAtAsk ? bucketAtAsk[i] : 0L);
				long downSum = (ShowAtBid ? bucketAtBid[i] : 0L)
					+ (ShowBelowBid ? bucketBelowBid[i] : 0L);
				// Inside straddles the centerline at half-height.
				long insideSum = ShowInside ? bucketInside[i] : 0L;
				// Both sides add the rounded-up half of inside volume, which matches the drawn up
				// half (the odd unit goes up). On odd sizes the down side is overestimated by one
				// unit, which only raises the scale. Example: inside 7, up 10, down 4 gives 14 up
				// and 8 down.
				long upWithInside = upSum + (insideSum + 1) / 2L;
				long downWithInside = downSum + (insideSum + 1) / 2L;
				if (upWithInside > maxBucketTotal) maxBucketTotal = upWithInside;
				if (downWithInside > maxBucketTotal) maxBucketTotal = downWithInside;
			}

			// Y-range = manual zoom if set, else NiceCeiling of the largest side.
			long yMax = _yManualMax > 0 ? _yManualMax : NiceCeiling(maxBucketTotal);
			// yMax is a divisor in every bar height below, so it must stay positive even with no
			// volume.
			if (yMax <= 0) yMax = 1;

			// Capture geometry fields for the overlay renderer.
			_plotLeft = plotLeft;
			_plotTop = plotTop;
			_plotWidth = effectivePlotWidth;
			_plotHeight = plotHeight;
			_plotMid = midY;
			_windowStart = windowStart;
			_windowEnd = now;
			_bucketTicks = bucketTicks;
			_firstBucketTicks = firstBucketStart;
			_bucketCount = bucketCount;
			_bucketAboveAsk = bucketAboveAsk;
			_bucketAtAsk = bucketAtAsk;
			_bucketInside = bucketInside;
			_bucketAtBid = bucketAtBid;
			_bucketBelowBid = bucketBelowBid;
			_yMaxVolume = yMax;
			_hasPlot = true;

			// ---- Record the cached base picture ---------------------------
			var recorder = new SKPictureRecorder();
			SKCanvas canvas = recorder.BeginRecording(new SKRect(0, 0, (float)widthDip, (float)heightDip));

			// Background panel fill.
			canvas.DrawRect(new SKRect(0, 0, (float)widthDip, (float)heightDip), _bgPaint);

			// Clip to plot rect for grid, guide and zero lines so they do
			// not bleed under the axis strip.
			canvas.Save();
			canvas.ClipRect(new SKRect((float)plotLeft, (float)plotTop, (float)plotRight, (float)plotBottom));

			// Vertical time grid across the visible window.
			double windowStartTicks = windowStart.Ticks;
			double windowSpanTicks = Math.Max(1L, now.Ticks - windowStart.Ticks);
			SkiaTimeAxisGridPainter.DrawVerticalTimeTicks(canvas, plotLeft, plotTop, plotBottom, effectivePlotWidth, windowStartTicks, windowSpanTicks, windowStart, now);

			// Guide lines at ±yMax/2. Plot Y increases downward, volume
			// magnitude increases away from the zero line.
			double halfPlotHeight = plotHeight * 0.5;
			// The guides sit at half of each side, at the same heights as the ±yMax/2 labels.
			double guideYUp = (plotTop + plotBottom) / 2.0 - halfPlotHeight * 0.5;
			double guideYDown = (plotTop + plotBottom) / 2.0 + halfPlotHeight * 0.5;
			canvas.DrawLine((float)plotLeft, (float)guideYUp, (float)plotRight, (float)guideYUp, _guidePaint);
			canvas.DrawLine((float)plotLeft, (float)guideYDown, (float)plotRight, (float)guideYDown, _guidePaint);

			// Per-bucket stacked rendering.
			for (int i = 0; i < bucketCount; i++)
			{
				long bucketStart = firstBucketStart + i * bucketTicks;
				long bucketEnd = bucketStart + bucketTicks;
				double xLeft = TimeToX(new DateTime(bucketStart));
				// The 1 px subtracted leaves a gap between neighbouring columns. Columns narrower
				// than half a pixel after clipping are skipped.
				double xRight = TimeToX(new DateTime(bucketEnd)) - 1.0;
				// Keep the last column from reaching into the future gap.
				if (xRight > effectivePlotRight) xRight = effectivePlotRight;
				if (xRight - xLeft < 0.5) continue;

				float leftEdge = (float)xLeft;
				float rightEdge = (float)xRight;

				// Inside straddles the centerline; the odd unit goes up.
				long inRaw = ShowInside ? bucketInside[i] : 0L;
				// Example: inside 7 draws 4 up and 3 down. Inside 1 draws only an up half.
				long inUp = (inRaw + 1) / 2;
				long inDown = inRaw - inUp;
				{
					if (inRaw > 0)
					{
						// Paint up half first then down half — visually the
						// same as a single bar straddling midY.
						_columnPaint.Color = InsideColor;
						if (inUp > 0)
						{
							double upBottom = plotTop + (plotBottom - plotTop) / 2.0;
							double upTop = plotTop + (plotBottom - plotTop) / 2.0
								- (double)inUp / yMax * halfPlotHeight;
							canvas.DrawRect(new SKRect(leftEdge, (float)upTop, rightEdge, (float)upBottom), _columnPaint);
						}
						if (inDown > 0)
						{
							double downTop = plotTop + (plotBottom - plotTop) / 2.0;
							double downBottom = plotTop + (plotBottom - plotTop) / 2.0
								+ (double)inDown / yMax * halfPlotHeight;
							canvas.DrawRect(new SKRect(leftEdge, (float)downTop, rightEdge, (float)downBottom), _columnPaint);
						}
					}
				}

				// Ask side (growing upward from the inside half). Two
				// stacked sub-bars: AtAsk first, then AboveAsk above it.
				double up_accum = (double)inUp / yMax * halfPlotHeight;
				if (ShowAtAsk && bucketAtAsk[i] > 0)
				{
					double upTop = plotTop + halfPlotHeight - up_accum;
					double upBottom = plotTop + halfPlotHeight - up_accum
						- (double)bucketAtAsk[i] / yMax * halfPlotHeight;
					_columnPaint.Color = AtAskColor;
					canvas.DrawRect(new SKRect(leftEdge, (float)upBottom, rightEdge, (float)upTop), _columnPaint);
					up_accum += (double)bucketAtAsk[i] / yMax * halfPlotHeight;
				}
				// up_accum is not advanced after AboveAsk because nothing stacks beyond it.
				if (ShowAboveAsk && bucketAboveAsk[i] > 0)
				{
					double upTop = plotTop + halfPlotHeight - up_accum;
					double upBottom = plotTop + halfPlotHeight - up_accum
						- (double)bucketAboveAsk[i] / yMax * halfPlotHeight;
					_columnPaint.Color = AboveAskColor;
					canvas.DrawRect(new SKRect(leftEdge, (float)upBottom, rightEdge, (float)upTop), _columnPaint);
				}

				// Bid side (growing downward from the inside half). Two
				// stacked sub-bars: AtBid first, then BelowBid below it.
				double down_accum = (double)inDown / yMax * halfPlotHeight;
				if (ShowAtBid && bucketAtBid[i] > 0)
				{
					double downTop = plotTop + halfPlotHeight + down_accum;
					double downBottom = plotTop + halfPlotHeight + down_accum
						+ (double)bucketAtBid[i] / yMax * halfPlotHeight;
					_columnPaint.Color = AtBidColor;
					canvas.DrawRect(new SKRect(leftEdge, (float)downTop, rightEdge, (float)downBottom), _columnPaint);
					down_accum += (double)bucketAtBid[i] / yMax * halfPlotHeight;
				}
				if (ShowBelowBid && bucketBelowBid[i] > 0)
				{
					double downTop = plotTop + halfPlotHeight + down_accum;
					double downBottom = plotTop + halfPlotHeight + down_accum
						+ (double)bucketBelowBid[i] / yMax * halfPlotHeight;
					_columnPaint.Color = BelowBidColor;
					canvas.DrawRect(new SKRect(leftEdge, (float)downTop, rightEdge, (float)downBottom), _columnPaint);
				}
			}

			// Zero line drawn on top of the columns.
			canvas.DrawLine((float)plotLeft, (float)midY, (float)plotRight, (float)midY, _zeroPaint);

			canvas.Restore();

			// Dashed "now" boundary line, only when there is a future gap.
			if (futureGapPx > 0)
			{
				canvas.DrawLine(
					(float)effectivePlotRight, (float)plotTop,
					(float)effectivePlotRight, (float)plotBottom,
					_nowBoundaryPaint);
			}

			// Right and bottom axis frame lines.
			canvas.DrawLine((float)plotRight, (float)plotTop, (float)plotRight, (float)plotBottom, _axisFramePaint);
			canvas.DrawLine((float)plotLeft, (float)plotBottom, (float)plotRight, (float)plotBottom, _axisFramePaint);

			// Y-axis labels (+yMax, +yMax/2, 0, -yMax/2, -yMax). Up = ask-side
			// volume, down = bid-side volume.
			string yMaxLabel = FormatVolume(yMax);
			// Integer division floors odd scales. Example: yMax 5 labels the guides ±2.
			string yMaxHalfLabel = FormatVolume(yMax / 2);
			double halfPlot = plotHeight / 2.0;

			DrawAxisLabel(canvas, "+" + yMaxLabel, plotRight + 4, plotTop + 1, AxisTextColor, AxisFontSize, false);
			DrawAxisLabel(canvas, "+" + yMaxHalfLabel, plotRight + 4, midY - halfPlot * 0.5 - 5.5, AxisTextColor, AxisFontSize, false);
			DrawAxisLabel(canvas, "0", plotRight + 4, midY - 5.5, AxisTextColor, AxisFontSize, false);
			DrawAxisLabel(canvas, "-" + yMaxHalfLabel, plotRight + 4, midY + halfPlot * 0.5 - 5.5, AxisTextColor, AxisFontSize, false);
			DrawAxisLabel(canvas, "-" + yMaxLabel, plotRight + 4, plotBottom - AxisFontSize - 2, AxisTextColor, AxisFontSize, false);

			// Remember the pixel edge of this rebuild for the data-tick gate.
			if (ManualXEnd == null && effectivePlotWidth > 2)
			{
				double tickPerPixel = WindowDuration.Ticks / effectivePlotWidth;
				if (tickPerPixel > 0)
				{
					_lastBaseRebuildPixelEdge = (long)(now.Ticks / tickPerPixel);
				}
			}

			_basePicture = recorder.EndRecording();
		}

		// Round the value up to the nearest 1 / 2 / 5 / 10 multiple of a
		// power of 10.
		private static long NiceCeiling(long value)
		{
			// Zero or negative input returns 1, so an empty window still gets a nonzero axis.
			if (value <= 0) return 1;
			double x = value;
			// Example: 3,400 gives pow 1,000 and frac 3.4, so mul is 5 and the result is 5,000.
			// Exact powers such as 1,000 stay unchanged because frac is 1.0.
			double pow = Math.Pow(10, Math.Floor(Math.Log10(x)));
			double frac = x / pow;
			double mul;
			if (frac <= 1.0) mul = 1.0;
			else if (frac <= 2.0) mul = 2.0;
			else if (frac <= 5.0) mul = 5.0;
			else mul = 10.0;
			return (long)(mul * pow);
		}

		// 3-tier volume format: millions ("M"), thousands ("k") from 1000
		// up, plain below.
		private static string FormatVolume(long v)
		{
			// Example: 1,250,000 shows as "1.3M" and 1,500 as "1.5k". The invariant culture keeps
			// the decimal point independent of the user's locale.
			if (v >= 1_000_000) return (v / 1_000_000.0).ToString("0.#", CultureInfo.InvariantCulture) + "M";
			if (v >= 1_000) return (v / 1_000.0).ToString("0.#", CultureInfo.InvariantCulture) + "k";
			return v.ToString("0", CultureInfo.InvariantCulture);
		}

		// Maps a time onto the plot X range, clamped to the window.
		private double TimeToX(DateTime t)
		{
			double winSec = WindowDuration.TotalSeconds;
			if (winSec <= 0) return _plotLeft;
			// Division uses WindowDuration but offsets from the _windowStart captured at rebuild.
			// Between rebuilds, a changed WindowDuration maps times against the stale start until
			// the next rebuild.
			double frac = (t - _windowStart).TotalSeconds / winSec;
			if (frac < 0) frac = 0;
			else if (frac > 1) frac = 1;
			// _plotWidth is the width without the future gap, so frac 1 ("now") lands on the
			// dashed boundary, not the axis frame.
			return _plotLeft + frac * _plotWidth;
		}

		private void RenderOverlay(SKCanvas canvas)
		{
			if (!_hasPlot) return;

			double xRight = _plotLeft + _plotWidth;
			double bottomY = _plotTop + _plotHeight;

			bool hasCrosshair = false;
			double crosshairX = 0;
			int bucketIdx = -1;
			if (CrosshairTime.HasValue)
			{
				DateTime ct = CrosshairTime.Value;
				double cx = TimeToX(ct);
				if (cx >= _plotLeft && cx <= xRight)
				{
					hasCrosshair = true;
					crosshairX = cx;
					bucketIdx = BucketIndexAt(ct);
				}
			}

			canvas.Save();
			canvas.ClipRect(new SKRect((float)_plotLeft, (float)_plotTop, (float)xRight, (float)bottomY));

			if (hasCrosshair)
			{
				canvas.DrawLine((float)crosshairX, (float)_plotTop, (float)crosshairX, (float)bottomY, _crosshairPaint);
			}

			// Full-plot horizontal cursor line at the local mouse Y.
			bool showYTag = _crosshairY.HasValue && _crosshairY.Value >= _plotTop && _crosshairY.Value <= bottomY;
			double cy = _crosshairY ?? 0;
			if (showYTag)
			{
				canvas.DrawLine((float)_plotLeft, (float)cy, (float)xRight, (float)cy, _crosshairPaint);
			}

			canvas.Restore();

			// Value tag in the right gutter: positive above midY, negative below.
			if (showYTag)
			{
				// This reads _yManualMax directly, so after a wheel zoom the tag follows the new
				// scale even before the picture is rebuilt.
				long maxV = _yManualMax > 0 ? _yManualMax
					: (_yMaxVolume > 0 ? _yMaxVolume : 1L);
				// This inverts the bar scale: the value at midY is 0 and the value at the plot top
				// is +maxV. Example: with maxV 5,000 and a 200 px plot, a cursor 50 px above midY
				// reads +2,500.
				double halfPlot = _plotHeight * 0.5;
				double value = halfPlot > 0
					? (_plotMid - cy) / halfPlot * maxV
					: 0;
				DrawCrosshairValueTag(canvas, cy, value);
			}

			// Tooltip with the bucket's volume breakdown, kept clear of the pointer.
			if (hasCrosshair && bucketIdx >= 0)
			{
				Point? pointerAvoid =
					IsMouseOver
						? _lastPointerPos
						: (Point?)null;
				DrawCrosshairLabel(canvas, crosshairX, bucketIdx, pointerAvoid);
			}
		}

		// Value readout tag parked just right of the plot, over the
		// PlotRightPad gutter: filled pill, one-pixel border, 11pt text.
		private void DrawCrosshairValueTag(SKCanvas canvas, double cy, double value)
		{
			long iv = (long)Math.Round(value);
			// The sign is added separately so that FormatVolume only ever sees magnitudes.
			string text = (iv >= 0 ? "+" : "-") + FormatVolume(Math.Abs(iv));
			using var tagFont = new SKFont(LabelTypeface, 11f, 1f, 0f);
			SKFontMetrics fm = tagFont.Metrics;
			double textH = fm.Descent - fm.Ascent;
			float textW = tagFont.MeasureText(text);
			double tagX = _plotLeft + _plotWidth + 2;
			double tagW = textW + 8;
			double tagH = textH + 2;
			SKRect tag = new SKRect((float)tagX, (float)(cy - tagH / 2), (float)(tagX + tagW), (float)(cy + tagH / 2));
			canvas.DrawRect(tag, _labelBgPaint);
			canvas.DrawRect(tag, _labelBorderPaint);
			// The text's ascent-to-descent box is centred in the tag, and the ascent is subtracted
			// to turn the top into a baseline.
			float textY = (float)((tag.Top + (tag.Height - textH) / 2.0) - fm.Ascent);
			_textPaint.Color = AxisTextColor;
			canvas.DrawText(text, (float)(tag.Left + 4), textY, tagFont, _textPaint);
		}

		// Bucket-index lookup, same arithmetic as the base rebuild loop,
		// clamped to the available buckets.
		private int BucketIndexAt(DateTime t)
		{
			if (_bucketCount <= 0 || _bucketTicks <= 0) return -1;
			long idx = (t.Ticks - _firstBucketTicks) / _bucketTicks;
			// Unlike the rebuild loop, out-of-range times are clamped to the first or last bucket
			// instead of skipped, so the crosshair at the window edges still reports a column.
			if (idx < 0) return 0;
			if (idx >= _bucketCount) return _bucketCount - 1;
			return (int)idx;
		}

		// Snap a desired bucket width up to the first nice candidate that
		// is at least as wide; falls back to the largest candidate.
		private static double SnapBucketSeconds(double desired)
		{
			for (int i = 0; i < NiceBucketSeconds.Length; i++)
			{
				if (NiceBucketSeconds[i] >= desired) return NiceBucketSeconds[i];
			}
			return NiceBucketSeconds[NiceBucketSeconds.Length - 1];
		}

		private void DrawCrosshairLabel(SKCanvas canvas, double cx, int bucketIdx, Point? pointerAvoid)
		{
			long aboveAsk = _bucketAboveAsk?[bucketIdx] ?? 0L;
			long atAsk = _bucketAtAsk?[bucketIdx] ?? 0L;
			long inside = _bucketInside?[bucketIdx] ?? 0L;
			long atBid = _bucketAtBid?[bucketIdx] ?? 0L;
			long belowBid = _bucketBelowBid?[bucketIdx] ?? 0L;
			long total = aboveAsk + atAsk + inside + atBid + belowBid;
			long bucketStart = _firstBucketTicks + bucketIdx * _bucketTicks;
			// The label shows the bucket centre, which matches the time UpdateCrosshair publishes
			// for the hovered column.
			DateTime bucketTimeLabel = new DateTime(bucketStart + _bucketTicks / 2);

			// 7-row tooltip:
			//   Total / Time / above Ask / at Ask / Inside / at Bid / below Bid.
			var rows = new System.Collections.Generic.List<RowSpec>(8)
			{
				new RowSpec("vol " + FormatVolume(total), 11, AxisTextColor, true),
				new RowSpec(bucketTimeLabel.ToString("HH:mm:ss", CultureInfo.InvariantCulture), 10, AxisTextColor, false),
			};

			// Hidden categories still list their volume, greyed and marked "(off)". The total
			// always includes them.
			rows.Add(MakeRow("AbA", aboveAsk, AboveAskColor, ShowAboveAsk));
			rows.Add(MakeRow("Ask", atAsk, AtAskColor, ShowAtAsk));
			rows.Add(MakeRow("Mid", inside, InsideColor, ShowInside));
			rows.Add(MakeRow("Bid", atBid, AtBidColor, ShowAtBid));
			rows.Add(MakeRow("BlB", belowBid, BelowBidColor, ShowBelowBid));

			double width = 0;
			double height = 8.0;
			for (int i = 0; i < rows.Count; i++)
			{
				RowSpec row = rows[i];
				double w = MeasureText(row.Text, row.FontSize, row.Bold);
				if (w > width) width = w;
				// No gap is added before the first row. This must match the draw loop below, which
				// also skips the 2 px before row 0.
				height += row.LineHeight + (i == 0 ? 0 : 2);
			}
			// The clearance is added to the width as right-hand padding. The text starts 6 px in
			// from the left.
			width += CrosshairLabelCursorClearance;

			double xRight = _plotLeft + _plotWidth;
			double bottomY = _plotTop + _plotHeight;
			bool cursorUsable = pointerAvoid is { } p
				&& p.X >= _plotLeft && p.X <= xRight
				&& p.Y >= _plotTop && p.Y <= bottomY;

			double labelX = cx + 8;
			if (labelX + width > xRight)
			{
				labelX = cx - 8 - width;
			}
			if (labelX < _plotLeft) labelX = _plotLeft;

			double labelTop;
			if (cursorUsable)
			{
				Point cursor = pointerAvoid.Value;
				// Candidate 1: directly above the cursor.
				double aboveTop = cursor.Y - height - CrosshairLabelCursorClearance;
				// Candidate 2: directly below the cursor.
				double belowTop = cursor.Y + CrosshairLabelCursorClearance;
				// The tooltip prefers above the cursor and only falls back to below when it would
				// cross the plot top. Below is clamped to the plot bottom, so the tooltip may land
				// over the cursor.
				if (aboveTop >= _plotTop)
				{
					labelTop = aboveTop;
				}
				else
				{
					labelTop = Math.Min(belowTop, bottomY - height);
				}

				// If no placement clears the pointer, the tooltip is skipped for this frame rather
				// than drawn under the cursor.
				if (LabelContainsCursor(new Rect(labelX, labelTop, width, height), cursor))
				{
					return;
				}
			}
			else
			{
				// Pointer outside the plot: anchor at the top.
				labelTop = _plotTop + 2;
			}

			SKRect r = new SKRect((float)labelX, (float)labelTop, (float)(labelX + width), (float)(labelTop + height));
			canvas.DrawRect(r, _labelBgPaint);
			canvas.DrawRect(r, _labelBorderPaint);
			double textY = labelTop + 3;
			for (int i = 0; i < rows.Count; i++)
			{
				if (i > 0) textY += 2;
				RowSpec row = rows[i];
				DrawAxisLabel(canvas, row.Text, labelX + 6, textY, row.Color, row.FontSize, row.Bold);
				textY += row.LineHeight;
			}
		}

		private static RowSpec MakeRow(string label, long value, SKColor color, bool isVisible)
		{
			string text = label + " " + FormatVolume(value) + (isVisible ? "" : " (off)");
			return new RowSpec(text, 10, isVisible ? color : AxisTextColor, false);
		}

		private static bool LabelContainsCursor(Rect label, Point cursor)
		{
			// Keeps the pointer ~2px clear of the tooltip rect.
			return cursor.X > label.X - 2
				&& cursor.X < label.Right + 2
				&& cursor.Y > label.Y - 2
				&& cursor.Y < label.Bottom + 2;
		}

		private double MeasureText(string text, double fontSize, bool bold)
		{
			using var font = new SKFont(LabelTypeface, (float)fontSize, 1f, 0f);
			return font.MeasureText(text);
		}

		private void DrawAxisLabel(SKCanvas canvas, string text, double x, double y, SKColor color, double fontSize, bool bold)
		{
			using var font = new SKFont(LabelTypeface, (float)fontSize, 1f, 0f);
			SKFontMetrics m = font.Metrics;
			float baselineY = (float)(y - m.Ascent);
			_textPaint.Color = color;
			canvas.DrawText(text, (float)x, baselineY, font, _textPaint);
		}

		// Candidate bucket widths in seconds.
		static readonly double[] NiceBucketSeconds =
		{
			0.25, 0.5, 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600
		};
		private const double MinWindowSeconds = 10.0;
		private const double MaxWindowSeconds = 3600.0;
		private const double YZoomStep = 1.15;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			_lastPointerPos = e.GetPosition(this);
			UpdateCrosshair(_lastPointerPos);
			Cursor = GetZoomCursor(_lastPointerPos, ActualWidth);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			// Negative infinity falls outside every plot test, so a stale position never counts as
			// usable for tooltip avoidance.
			_lastPointerPos = new Point(double.NegativeInfinity, double.NegativeInfinity);
			ClearCrosshair();
			// Reset to default arrow when leaving the control bounds so the
			// resize cursor does not stick.
			Cursor = Cursors.Arrow;
		}

		private static Cursor GetZoomCursor(Point pos, double width)
		{
			// The right axis strip returns SizeNS (↕) for Y zoom; the plot
			// area returns SizeWE (↔) for time (WindowDuration) zoom.
			if (width <= 4) return Cursors.Arrow;
			double axisRightEdge = width - PlotRightPad;
			return pos.X > axisRightEdge ? Cursors.SizeNS : Cursors.SizeWE;
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			base.OnMouseWheel(e);
			if (e.Delta == 0) return;

			double width = ActualWidth;
			double height = ActualHeight;
			if (width <= 4 || height <= 4) return;

			Point pos = e.GetPosition(this);

			// Wheel up zooms in, wheel down zooms out, by the same factor.
			double stepFactor = e.Delta > 0 ? (1.0 / YZoomStep) : YZoomStep;

			// This boundary must match GetZoomCursor so the cursor shape predicts which axis the
			// wheel zooms.
			if (pos.X > width - PlotRightPad)
			{
				// Axis strip — Y zoom.
				long newVal = (long)Math.Round((_yManualMax > 0 ? _yManualMax
					: (_yMaxVolume > 0 ? _yMaxVolume : 1L)) * stepFactor);
				// Repeated zoom-in on a scale of 1 rounds to 1, never 0. Zero would switch back to
				// automatic scaling.
				if (newVal < 1) newVal = 1;
				_yManualMax = newVal;
				ScheduleFullRender();
			}
			else
			{
				// Plot area — WindowDuration zoom, clamped to the allowed range.
				double seconds = WindowDuration.TotalSeconds * stepFactor;
				// Zoom is clamped to 10 s through 1 h. Values set through binding bypass this
				// clamp.
				if (seconds < MinWindowSeconds) seconds = MinWindowSeconds;
				if (seconds > MaxWindowSeconds) seconds = MaxWindowSeconds;
				WindowDuration = TimeSpan.FromSeconds(seconds);
			}

			e.Handled = true;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (e.ClickCount >= 2)
			{
				// Double-click clears the manual Y zoom and ManualXEnd.
				bool changed = false;
				// A full rebuild is scheduled only if something was actually cleared. Clearing
				// ManualXEnd also schedules a rebuild through its own callback.
				if (_yManualMax != 0) { _yManualMax = 0; changed = true; }
				if (ManualXEnd.HasValue) { ManualXEnd = null; changed = true; }
				if (changed) ScheduleFullRender();
				e.Handled = true;
			}
		}

		private void UpdateCrosshair(Point pos)
		{
			if (!_hasPlot
				|| pos.X < _plotLeft
				|| pos.X > _plotLeft + _plotWidth
				|| pos.Y < _plotTop
				|| pos.Y > _plotTop + _plotHeight)
			{
				ClearCrosshair();
				return;
			}

			double windowSec = WindowDuration.TotalSeconds;
			if (windowSec <= 0 || _plotWidth <= 0)
			{
				ClearCrosshair();
				return;
			}

			// X: clamped to the current window.
			double frac = (pos.X - _plotLeft) / _plotWidth;
			if (frac < 0) frac = 0;
			else if (frac > 1) frac = 1;
			DateTime hit = _windowStart + TimeSpan.FromSeconds(frac * windowSec);

			// The local mouse Y is kept; writing CrosshairTime below goes
			// through the local-write branch of OnCrosshairTimeChanged, which
			// leaves _crosshairY intact.
			_crosshairY = pos.Y;

			// Collapse to the bucket centre so the shared crosshair lands on
			// the hovered column.
			int idx = BucketIndexAt(hit);
			// Writing the bucket centre rather than the raw hit time means every pointer position
			// inside one column publishes the same time, and the tooltip's bucket lookup cannot
			// fall on a boundary.
			DateTime collapsed = idx >= 0 && _bucketTicks > 0
				? new DateTime(_firstBucketTicks + idx * _bucketTicks + _bucketTicks / 2)
				: hit;

			// The flag must be set before the assignment and cleared in finally.
			// OnCrosshairTimeChanged runs synchronously inside SetValue and reads it there. If an
			// exception left the flag stuck, later external writes would keep a stale _crosshairY.
			_isSettingCrosshairLocally = true;
			try
			{
				CrosshairTime = collapsed;
			}
			finally
			{
				_isSettingCrosshairLocally = false;
			}
			Invalidate();
		}

		private readonly struct RowSpec
		{
			public RowSpec(string text, double fontSize, SKColor color, bool bold)
			{
				Text = text;
				FontSize = fontSize;
				Color = color;
				Bold = bold;
			}

			public string Text { get; }

			public double FontSize { get; }

			public SKColor Color { get; }

			public bool Bold { get; }

			/// <summary>
			/// Row height is 1.25 times the font size, for example 13.75 px for an 11 pt row.
			/// </summary>
			public double LineHeight => FontSize * 1.25;
		}
	}
}
