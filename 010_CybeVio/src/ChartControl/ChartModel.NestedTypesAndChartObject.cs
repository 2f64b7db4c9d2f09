/*
 * Adds trade price adjustment, event delegate types, a priority enum and a tracker of the highest
 * and lowest bar to the chart model, then defines the abstract base for drawable chart objects
 * plus small holders for hit results, color map entries and profile settings. A ChartObject joins
 * a model through its Owner setter, which removes it from the old model and adds it to the new
 * one. Changes to its bounds repaint the owner unless invalidation is suspended, which happens
 * during construction and SetBounds. Drawing saves the canvas, clips and translates to the
 * object's rectangle, calls InternalDraw, then DrawAsSelected when the owner has this object
 * selected, and restores the canvas in a finally block. Hit testing passes one ChartPartHit by
 * reference, and only the first FillHitPart call fills it.
 */
using BaseUtils;
using CybeVio.Attribute;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using CybeVio.Data;
using CybeVio.Extensions;
using System;
using System.ComponentModel;
using System.Linq;

namespace CybeVio.ChartControl
{
	public partial class ChartModel : IDisposable, INotifyPropertyChanged
	{
		/// <summary>
		/// Uses the trade's chart price instead of the given price when one is set, then for sells
		/// truncates toward zero rather than rounding: 3 decimals below 100, otherwise 2. For
		/// example 99.98765 becomes 99.987 and 123.4567 becomes 123.45; buys keep full precision.
		/// </summary>
		internal static void AdjustTradePrice(ChartTrade trade, ref decimal price)
		{
      if (trade.PriceFromCharts.HasValue)
      {
        price = trade.PriceFromCharts.Value;
      }
      if (trade.IsSell())
      {
        int decimals = ((price < 100m) ? 3 : 2);
        // Math.Pow returns a double, and 1000 or 100 converts back to int exactly.
        int scale = (int)Math.Pow(10, decimals);
        price = decimal.Truncate(price * scale) / scale;
      }
    }

		public delegate void ChartClickHandler(object sender, ChartClickEventArgs e);

		public delegate void ChartEventHandler(object sender, ChartObjectEventArgs e);

		public delegate void ChartMultiObjectClickHandler(object sender, ChartMultiObjectClickArgs e);

		public delegate void ChartTitleChangeHandler(object sender, ChartTitleChangeEventArgs e);

		public enum IndicatorPriority
		{
			None,
			Important,
			OrderMark,
			OnTop
		}

		/// <summary>
		/// Records the extreme high and low over a pass of bars, with the x position of each;
		/// -999999 marks a side that is unset. Call Clear before a pass, Calculate once per bar,
		/// and IsValid afterwards.
		/// </summary>
		public class HighLowIndexed
		{
			public double LowPrice { get; private set; }

			public int LowXPos { get; private set; }

			public double HighPrice { get; private set; }

			public int HighXPos { get; private set; }

			public void Set(double lowPrice, int lowXPos, double highPrice, int highXPos)
			{
				LowPrice = lowPrice;
				LowXPos = lowXPos;
				HighPrice = highPrice;
				HighXPos = highXPos;
			}

			public void Clear()
			{
				Set(0.0, -999999, 0.0, -999999);
			}

			/// <summary>
			/// True only when both the high and the low side have been set at least once.
			/// </summary>
			public bool IsValid()
			{
				if (LowXPos != -999999)
				{
					return HighXPos != -999999;
				}
				return false;
			}

			/// <summary>
			/// Negative positions are ignored. A bar's range is taken as the max and min over open,
			/// high, low and close, so an open or close beyond the reported high or low still
			/// counts. The strict comparisons keep the earlier position on ties: highs of 10 at
			/// xPos 5 and then at 8 leave HighXPos at 5.
			/// </summary>
			public void Calculate(int xPos, ChartIndicator indicator, int index)
			{
				if (xPos < 0)
				{
					return;
				}
				double open = indicator.OpenValue(index);
				double close = indicator.CloseValue(index);
				double barHigh = Math.Max(Math.Max(open, indicator.HighValue(index)), close);
				double barLow = Math.Min(Math.Min(open, indicator.LowValue(index)), close);
				// The sentinel test matters most for the low: after Clear, LowPrice is 0, and 0 >
				// barLow is false for any positive price, so without it the first bar would never
				// set the low.
				if (HighPrice < barHigh || HighXPos == -999999)
				{
					HighPrice = barHigh;
					HighXPos = xPos;
				}
				if (LowPrice > barLow || LowXPos == -999999)
				{
					LowPrice = barLow;
					LowXPos = xPos;
				}
			}
		}
	}

	public abstract class ChartObject : IDisposable
	{
		private ChartModel _owner;

		/// <summary>
		/// While true, Bounds changes skip Owner.Invalidate.
		/// </summary>
		private bool _suspendInvalidation;

		/// <summary>
		/// Empty means the Name getter will fill it from DefaultName on first read.
		/// </summary>
		private string _name = string.Empty;

		private ChartRectangle _bounds = ChartRectangle.Empty;

		protected ChartObject()
		{
		}

		/// <summary>
		/// A null owner throws ChartException. With ignoreAddToOwner the object keeps the owner
		/// reference but is not registered through AddObject. Invalidation is suspended for the
		/// duration of construction.
		/// </summary>
		protected ChartObject(ChartModel owner, bool ignoreAddToOwner = false)
		{
			_suspendInvalidation = true;
			if (owner == null)
			{
				throw new ChartException("Cannot Create a ChartObject without an Owner");
			}
			if (!ignoreAddToOwner)
			{
				Owner = owner;
			}
			else
			{
				_owner = owner;
			}
			_suspendInvalidation = false;
		}

		public abstract string DefaultName { get; }

		public abstract string ObjectTypeName { get; }

		public ChartBand BandOwner { get; internal set; }

		public ChartRectangle Bounds
		{
			get
			{
				return _bounds;
			}
			set
			{
				// Setting an equal rectangle causes no repaint.
				if (!(_bounds == value))
				{
					_bounds = value;
					if (!_suspendInvalidation)
					{
						Owner.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Left, Top, Width and Height each rebuild the rectangle with one value changed and assign
		/// it through Bounds, so repainting follows the same rules.
		/// </summary>
		public int Left
		{
			get
			{
				return Bounds.Left;
			}
			set
			{
				if (Bounds.Left != value)
				{
					Bounds = new ChartRectangle(value, Bounds.Top, Bounds.Width, Bounds.Height);
				}
			}
		}

		public int Top
		{
			get
			{
				return Bounds.Top;
			}
			set
			{
				if (Bounds.Top != value)
				{
					Bounds = new ChartRectangle(Bounds.Left, value, Bounds.Width, Bounds.Height);
				}
			}
		}

		public int Width
		{
			get
			{
				return Bounds.Width;
			}
			set
			{
				if (Bounds.Width != value)
				{
					Bounds = new ChartRectangle(Bounds.Left, Bounds.Top, value, Bounds.Height);
				}
			}
		}

		public int Height
		{
			get
			{
				return Bounds.Height;
			}
			set
			{
				if (Bounds.Height != value)
				{
					Bounds = new ChartRectangle(Bounds.Left, Bounds.Top, Bounds.Width, value);
				}
			}
		}

		protected virtual int FixedHeightOffset => 0;

		public virtual bool Active { get; set; }

		public ChartCursor Cursor { get; set; }

		/// <summary>
		/// The setter validates and possibly renames the value, then repaints and raises
		/// NameChanged even when the stored name did not change.
		/// </summary>
		public string Name
		{
			get
			{
				if (string.IsNullOrEmpty(_name))
				{
					_name = GenerateName();
				}
				return _name;
			}
			set
			{
				string name = value;
				ValidateName(ref name);
				_name = name;
				Owner.Invalidate();
				this.NameChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public ChartModel Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				// Setting null only removes the object from its current model; the same owner
				// again does nothing.
				if (!(_owner == value))
				{
					_owner?.RemoveObject(this);
					_owner = value;
					_owner?.AddObject(this);
				}
			}
		}

		public virtual CybeVio.ChartPart ChartPart
		{
			get
			{
				return CybeVio.ChartPart.None;
			}
		}

		public virtual CybeVio.Attribute.Attributes Attributes
		{
			get
			{
				return null;
			}
		}

		public event EventHandler NameChanged;

		internal int Tolerance { get; set; }

		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Does nothing for an object that has no band.
		/// </summary>
		public void BringToFront()
		{
			BandOwner?.InternalBringToFront(this);
		}

		public void SendToBack()
		{
			BandOwner?.InternalSendToBack(this);
		}

		public virtual string[] GetAttributes()
		{
			return null;
		}

		public virtual void SetBounds(int left, int top, int width, int height)
		{
			SetBounds(new ChartRectangle(left, top, width, height));
		}

		/// <summary>
		/// Assigns the bounds without repainting the owner; the flag is cleared again afterwards.
		/// </summary>
		public virtual void SetBounds(ChartRectangle chartRectangle)
		{
			_suspendInvalidation = true;
			Bounds = chartRectangle;
			_suspendInvalidation = false;
		}

		protected internal void Draw(IChartCanvas canvas)
		{
			Draw(canvas, 0, 0);
		}

		/// <summary>
		/// Applies the same clip and translation as Draw and returns a scope that restores the
		/// saved canvas state when disposed, so it belongs in a using block. The clip uses Height -
		/// 1, leaving out the bottom pixel row.
		/// </summary>
		public UsingScope EnterDrawingScope(IChartCanvas canvas)
		{
			IChartCanvasState savedState = canvas.Save();
			ChartRectangle chartRectangle = new ChartRectangle(Left, Top, Width, Height - 1);
			canvas.ResetTransform();
			canvas.SetClip((ChartRectangleF)chartRectangle);
			canvas.TranslateTransform(chartRectangle.Left, chartRectangle.Top);
			return new UsingScope(delegate
			{
				canvas.Restore(savedState);
			});
		}

		protected internal virtual void Draw(IChartCanvas canvas, int offSetX, int offSetY)
		{
			IChartCanvasState savedState = canvas.Save();
			try
			{
				int offsetTop = Top - offSetY;
				// Axes are not clipped or reset; they only shift vertically by Top minus offSetY
				// on top of the current transform.
				if (!(this is ChartAxis))
				{
					ChartRectangle chartRectangle = new ChartRectangle(Left, Top, Width, Height - 1);
					canvas.ResetTransform();
					canvas.SetClip((ChartRectangleF)chartRectangle);
					canvas.TranslateTransform(chartRectangle.Left, chartRectangle.Top);
				}
				else
				{
					canvas.TranslateTransform(0f, offsetTop);
				}
				InternalDraw();
				if (IsSelected())
				{
					DrawAsSelected();
				}
			}
			finally
			{
				canvas.Restore(savedState);
			}
		}

		protected virtual bool IsSelected()
		{
			// False when the object has no owner.
			return Owner?.SelectedObj == this;
		}

		protected virtual void InternalDraw()
		{
		}

		protected virtual void DrawAsSelected()
		{
		}

		protected string GenerateName()
		{
			return DefaultName;
		}

		private bool InternalValidateName(string name)
		{
			return Owner.ValidateObjectName(this, name);
		}

		/// <summary>
		/// Trailing whitespace is trimmed first. The name is kept if it matches the current name
		/// ignoring case, or if the owner accepts it. An empty name becomes DefaultName. If the
		/// name is still rejected, 1, 2, ... is appended until the owner accepts it: with "Line"
		/// and "Line1" taken, the result is "Line2".
		/// </summary>
		private void ValidateName(ref string name)
		{
			name = name.TrimEnd();
			if (!string.IsNullOrEmpty(name))
			{
				// Reading Name here may first generate the current name from DefaultName.
				if (name.ToUpper() == Name.ToUpper() || InternalValidateName(name))
				{
					return;
				}
			}
			if (string.IsNullOrEmpty(name))
			{
				name = GenerateName();
				if (InternalValidateName(name))
				{
					return;
				}
			}
			int suffix = 1;
			string candidateName;
			for (candidateName = name + suffix.ToString(); !InternalValidateName(candidateName); candidateName = name + suffix.ToString())
			{
				suffix++;
			}
			name = candidateName;
		}

		/// <summary>
		/// The first caller to reach a given ChartPartHit fills it, and later calls leave it
		/// unchanged.
		/// </summary>
		protected void FillHitPart(ChartPartType partType, ChartCursor cursor, ref ChartPartHit hitPart)
		{
			if (!hitPart.AlreadyHit)
			{
				hitPart.Part = ChartPart;
				hitPart.Obj = this;
				hitPart.PartType = partType;
				hitPart.Cursor = cursor;
				hitPart.AlreadyHit = true;
			}
		}

		/// <summary>
		/// The base records the tolerance and reports no hit; subclasses that can be hit override
		/// this and call FillHitPart.
		/// </summary>
		protected internal virtual bool HitTest(ChartPoint pos, int tolerance, ref ChartPartHit hitPart)
		{
			Tolerance = tolerance;
			return false;
		}
	}

	/// <summary>
	/// Carries the result of a hit test; the coordinates are fixed at creation, and the other
	/// members are filled by FillHitPart.
	/// </summary>
	public class ChartPartHit
	{
		public ChartPartHit(ChartPoint coords)
		{
			Coords = coords;
		}

		public ChartPart Part { get; set; }

		public ChartObject Obj { get; set; }

		public ChartPartType PartType { get; set; }

		public ChartCursor Cursor { get; set; }

		public bool AlreadyHit { get; set; }

		public ChartPoint Coords { get; }
	}

	public class ChartColorMapEntry
	{
		public ChartColorMapEntry(ChartColor color, string name)
		{
			Color = color;
			Name = name;
		}

		public ChartColor Color { get; }

		public string Name { get; }
	}

	/// <summary>
	/// Holds one attribute object per chart profile setting. The properties are laid out in
	/// sections, each opened by a GroupingAttribute and followed by the settings of that section.
	/// </summary>
	public class ChartProfileAttributes
	{
    public BoolAttribute UseDefaults { get; set; }
    public BoolAttribute ScrollBarMode { get; set; }

    public GroupingAttribute CurrentPriceGrouping { get; set; }
    public BoolAttribute CurrentPriceShowIndicator { get; set; }
    public BoolAttribute CurrentPriceShowLine { get; set; }
    public ColorAttribute CurrentPriceColor { get; set; }
    public PickEnumAttribute<IndicatorPenWeight> CurrentPriceLineWeight { get; set; }
    public PickEnumAttribute<PenStyle> CurrentPriceLineStyle { get; set; }

    public GroupingAttribute BidPriceGrouping { get; set; }
    public BoolAttribute BidPriceShowIndicator { get; set; }
    public BoolAttribute BidPriceShowLine { get; set; }
    public ColorAttribute BidPriceColor { get; set; }
    public PickEnumAttribute<IndicatorPenWeight> BidPriceLineWeight { get; set; }
    public PickEnumAttribute<PenStyle> BidPriceLineStyle { get; set; }

    public GroupingAttribute AskPriceGrouping { get; set; }
    public BoolAttribute AskPriceShowIndicator { get; set; }
    public BoolAttribute AskPriceShowLine { get; set; }
    public ColorAttribute AskPriceColor { get; set; }
    public PickEnumAttribute<IndicatorPenWeight> AskPriceLineWeight { get; set; }
    public PickEnumAttribute<PenStyle> AskPriceLineStyle { get; set; }

    public BoolAttribute SwitchToOhclOnZoomOut { get; set; }
    public GroupingAttribute RemainingCandleTimeGrouping { get; set; }
    public PickEnumAttribute<RemainingCandleTimeLocation> RemainingCandleTimeLocation { get; set; }
    public PickEnumAttribute<RemainingCandleTimeFlavor> RemainingCandleTimeFlavor { get; set; }

    public GroupingAttribute OtherPriceGrouping { get; set; }
    public GroupingAttribute PreviousDayGrouping { get; set; }
    public PickEnumAttribute<IndicatorPenWeight> PreviousDayHighLineWeight { get; set; }
    public ColorAttribute PreviousDayHighLineColor { get; set; }
    public PickEnumAttribute<PenStyle> PreviousDayHighLineStyle { get; set; }
    public PickEnumAttribute<IndicatorPenWeight> PreviousDayLowLineWeight { get; set; }
    public PickEnumAttribute<PenStyle> PreviousDayLowLineStyle { get; set; }
    public ColorAttribute PreviousDayLowLineColor { get; set; }

    public GroupingAttribute TodayDayGrouping { get; set; }
    public PickEnumAttribute<IndicatorPenWeight> TodayPreMarketHighLineWeight { get; set; }
    public PickEnumAttribute<PenStyle> TodayPreMarketHighLineStyle { get; set; }
    public ColorAttribute TodayPreMarketHighLineColor { get; set; }
    public PickEnumAttribute<IndicatorPenWeight> TodayPreMarketLowLineWeight { get; set; }
    public PickEnumAttribute<PenStyle> TodayPreMarketLowLineStyle { get; set; }
    public ColorAttribute TodayPreMarketLowLineColor { get; set; }

    public GroupingAttribute DateSeparationGrouping { get; set; }
    public BoolAttribute ShowDateSeparationForOpen { get; set; }
    public BoolAttribute ShowDateSeparationForClose { get; set; }
    public BoolAttribute ShowDateSeparationForDay { get; set; }
    public ColorAttribute DateSeparationColor { get; set; }

		public BoolAttribute LockVerticalAutoZoom { get; set; }
		public PickEnumAttribute<PriceBandVerticalScalingBehavior> PriceBandVerticalScaling { get; set; }

		public GroupingAttribute LogoGrouping { get; set; }
		public BoolAttribute ShowLogos { get; set; }

		public GroupingAttribute SymbolGrouping { get; set; }
		public BoolAttribute ShowSymbol { get; set; }
		public FontFamilyAttribute SymbolFontFamily { get; set; }
		public IntegerAttribute SymbolOpacity { get; set; }
		public IntegerAttribute SymbolSize { get; set; }
    public BoolAttribute ShowConfirmationOnReplacement { get; set; }

    public BoolAttribute PriceLabelOverlapping { get; set; }
    public PickEnumAttribute<ChartBandTitleVisibility> BandTitleVisibility { get; set; }
    public PickEnumAttribute<BarSpacing> BandTitleValueDecimals { get; set; }
    public PickEnumAttribute<ShowPnlMode> ShowPnlOnPriceAxis { get; set; }

    public BoolAttribute ShowCursorCross { get; set; }
    public BoolAttribute ShowCrosshairBarValues { get; set; }
    public PickEnumAttribute<CandleWidth> CandleWidth { get; set; }
		public PickEnumAttribute<DateAxisLabelSpacing> DateAxisLabelSpacing { get; set; }
		public BoolAttribute UseShortNumbersFormat { get; set; }
		public BoolAttribute ShowInPositionShaded { get; set; }
		public PickEnumAttribute<IndicatorPenWeight> OHLCLineWeight { get; set; }

		public DrawingsDefaultsAttributes DrawingsDefaults { get; set; }
  }

	/// <summary>
	/// Default settings for drawings, reached through ChartProfileAttributes.DrawingsDefaults and
	/// sectioned by GroupingAttribute entries in the same way.
	/// </summary>
	public class DrawingsDefaultsAttributes
	{
		public GroupingAttribute Grouping { get; set; }

		public GroupingAttribute HorizontalLineGrouping { get; set; }
		public PickEnumAttribute<PriceLocation> HorizontalLinePriceLocation { get; set; }

		public GroupingAttribute TextNoteGrouping { get; set; }
		public FontFamilyAttribute TextNoteFontFamily { get; set; }
		public IntegerAttribute TextNoteFontSize { get; set; }
		public PickEnumAttribute<ChartFontStyle> TextNoteFontStyle { get; set; }
		public BoolAttribute TextNoteShowLocation { get; set; }
	}
}
