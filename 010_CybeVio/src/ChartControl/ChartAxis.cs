/*
 * Maps values to vertical pixel positions on a chart axis, picks a label step and number format,
 * and draws the axis line, labels, ticks, grid lines and an optional profit-and-loss column.
 * SetAxisMinMax fixes the value range, and a user zoom is remembered so later automatic range
 * updates keep it. InternalDraw drives each repaint. It first calls InternalCalcRange to refresh
 * AxisRange and AxisUnitSize, which every value-to-pixel conversion depends on. It then walks
 * label values downward from the top through DrawDefaultLabels and InternalDrawLabel, recording
 * ticks in DrawInfo and drawn positions in _visibleLabelPositions. Finally DrawGridLinesAndTicks
 * uses both to draw lines only where labels were drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils;
using BaseUtils.Markets;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Configuration;
using CybeVio.Interfaces;

namespace CybeVio.ChartControl
{
    public partial class ChartAxis : ChartObject
    {
        /// <summary>
        /// Both are refreshed by InternalCalcRange: AxisRange is max minus min, and AxisUnitSize is
        /// pixels per value unit, which CalcAxisYPosValue multiplies by.
        /// </summary>
        internal double AxisRange;
        internal double AxisUnitSize;

        /// <summary>
        /// A sub axis keeps its range but InternalDraw draws nothing for it.
        /// </summary>
        private bool IsSubAxis { get; }
		public override string ObjectTypeName => "Chart Axis";

        public override string DefaultName => ObjectTypeName;
        protected override int FixedHeightOffset => 0;
        public double AxisMinValue { get; internal set; }
        public double AxisMaxValue { get; internal set; }
        public IInternalChartValues Values { get; set; }
        public int AxisLine { get; internal set; }
        public ChartAxisType AxisType { get; set; }

        /// <summary>
        /// Width of the band's chart bounds, or of the owner's when the axis has no band owner;
        /// CalcYPosPoint returns 0 unless this is positive.
        /// </summary>
        public int ValidAxisWidth
        {
            get
            {
                var chartBoundsRect = BandOwner?.ChartBounds ?? Owner.ChartBounds;
                return chartBoundsRect.Right - chartBoundsRect.Left;
            }
        }
        protected DrawingInfo DrawInfo { get; }
        protected int FirstColumnMargin => SecondColumnSpacing;
        protected int SecondColumnMargin => SecondColumnSpacing;
        protected string SecondColumnMaxValue => "-999.99%";
        protected string AxisPercentValuesFormat = "{0:+0.00%}";
        protected int TicksLength = 4;
        /// <summary>
        /// Read once per instance when the axis is built, so a value ConfigureEnvironments stores
        /// later does not reach existing axes; it is 10 when the setting is absent.
        /// </summary>
        internal int LabelsSeparation = GlobalSettings.Get(GlobalParameter.LabelsSeparation, 10);

        public virtual int MinHeight => TextHeight + 8;
        /// <summary>
        /// Height of one line of axis text, measured on "W" and rounded down plus one pixel.
        /// </summary>
        public int TextHeight => (int)(MeasureLabel("W").Height + 1);
        private int _maxLabels;
        private readonly IList<int> _visibleLabelPositions = new List<int>();
        /// <summary>
        /// Computed lazily on the first read while the cache is zero; CalculateMaxLabels never
        /// stores less than 1, so later reads return the cached count until CalcIncrement
        /// recomputes it.
        /// </summary>
        private int MaxLabels
        {
            get
            {
                if (_maxLabels == 0)
                {
                    CalculateMaxLabels();
                }

                return _maxLabels;
            }

            set
            {
                _maxLabels = value;
            }
        }

        public override ChartPart ChartPart => ChartPart.Axis;

        /// <summary>
        /// The range starts at 0 to 100, but drawing and InternalCalcRange do nothing until Values
        /// is assigned.
        /// </summary>
        public ChartAxis(ChartModel owner, bool createAsSub) : base(owner, false)
        {
            DrawInfo = new DrawingInfo();
            AxisType = ChartAxisType.Custom;
            AxisLine = 0;
            Values = null;
            AxisMaxValue = 100;
            AxisMinValue = 0;
            IsSubAxis = createAsSub;
            Active = true;
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Three cases. When the profile locks vertical auto zoom, any remembered zoom is dropped
        /// and the given range is used. A forced call remembers the pair and applies it. Otherwise
        /// a remembered pair replaces the given values, so automatic rescaling cannot undo a user
        /// zoom until ClearForceMinMax runs.
        /// </summary>
        public virtual void SetAxisMinMax(double min, double max, bool force = false)
        {
            if ((Owner?.Profile?.AllAttributes.LockVerticalAutoZoom.Value ?? false))
            {
                ClearForceMinMax();
            }
            else if (force)
            {
                _forceZoomValues = (min, max);
            }
            else
            {
                if (_forceZoomValues.HasValue)
                {
                    (min, max) = _forceZoomValues.Value;
                }
            }
            SetAxisMinMaxSafe(min, max);
        }

        /// <summary>
        /// The last forced range (min, max), or null when none is kept; set by forced calls, read
        /// by non-forced ones.
        /// </summary>
        private (double, double)? _forceZoomValues;
        
        /// <summary>
        /// Shifts a range with a negative minimum so it starts at zero, keeping its width: min -5,
        /// max 20 becomes 0 to 25.
        /// </summary>
        private void ApplyLimitToMinMax(ref double min, ref double max)
        {
            if (min >= 0)
            {
                return;
            }
            //TFSID 29078 - moving everything to zero instead of locking
            max = max - min;
            min = 0;
        }
        
        /// <summary>
        /// Equal bounds are widened by one on each side (5 and 5 become 4 to 6), so AxisRange stays
        /// nonzero. When max is below min, the call changes nothing and the previous range stays.
        /// </summary>
        protected void SetAxisMinMaxSafe(double min, double max)
        {
            if (max == min)
            {
                AxisMinValue = min - 1;
                AxisMaxValue = max + 1;
                return;
            }
            if (max > min)
            {
                AxisMinValue = min;
                AxisMaxValue = max;
            }
        }

        public void ClearForceMinMax()
        {
            _forceZoomValues = null;
        }
        
        public bool HasForceMinMax()
        {
            return _forceZoomValues.HasValue;
        }

        /// <summary>
        /// Reports a hit only when the base class reports one.
        /// </summary>
        protected internal override bool HitTest(ChartPoint pos, int tolerance, ref ChartPartHit hitPart)
		{
			if(base.HitTest(pos, tolerance, ref hitPart))
				return true;
			return false;
        }

        /// <summary>
        /// Inverse of the value-to-pixel mapping: the fraction of height below pixel y, times the
        /// range, plus min. With Height 200 and range 0 to 100, y = 50 gives 150 / 200 * 100 = 75.
        /// </summary>
        public double CalcYPosPoint(int value)
        {
            if (ValidAxisWidth > 0)
            {
                var diff = AxisMaxValue - AxisMinValue;
                return (MathUtils.SafeDiv(Height - value, Height) * diff) + AxisMinValue;
            }
            else
                return 0;
        }

        /// <summary>
        /// Returns a pixel offset from the axis top, or -1 for the no-value markers -999999 and
        /// NaN. With max 100 and 2 px per unit, value 75 maps to (100 - 75) * 2 = 50.
        /// </summary>
        public int CalcAxisYPosValue(double value)
		{
			if (value == -999999 || double.IsNaN(value))
				return -1;
			
			var val = (AxisMaxValue - value) * AxisUnitSize;
			// Clamps to plus or minus 0x3FFFFFF, so values far outside the range still give a
			// valid int after the cast.
			if (val > 0x3FFFFFF)
				val = 0x3FFFFFF;
			else if (val < -0x3FFFFFF)
				val = -0x3FFFFFF;
			
			return (int)Math.Round(val);
        }

        /// <summary>
        /// Same position shifted by the axis Top, giving chart coordinates instead of axis
        /// coordinates.
        /// </summary>
        public int CalcChartYPosValue(double value)
        {
            return CalcAxisYPosValue(value) + Top;
        }

        /// <summary>
        /// Must run after the range or Height changes and before positions are computed;
        /// InternalDraw calls it each paint. Height 202 over a range of 100 gives 2 px per unit; a
        /// zero range gives 0, which maps every value to the top.
        /// </summary>
        public virtual void InternalCalcRange()
        {
            if (Values == null)
                return;

            AxisRange = AxisMaxValue - AxisMinValue;
            if (AxisRange == 0)
            {
                AxisUnitSize = 0;
            }
            else
            {
                AxisUnitSize = MathUtils.SafeDiv(Height - 2, AxisRange);
            }
        }

        /// <summary>
        /// The long format uses N with group separators and turns digit counts outside 0 to 10 into
        /// 2. The short format uses a fixed pattern for 0, 1 and 3 to 10 digits; 2 and any other
        /// count fall to two decimals. Both use the current culture, so 3.14159 with 3 digits is
        /// "3.142" in an invariant-like culture.
        /// </summary>
        public static string GetFormatWithDigits(double value, int digits, bool useLongFormat = false)
        {
            if (useLongFormat)
            {
                if(digits < 0 || digits > 10)
                    digits = 2;
                return value.ToString($"N{digits}");
            }

            string formatted;
            switch (digits)
            {
                case 10:
                    formatted = $"{value:0.0000000000}";
                    break;
                case 9:
                    formatted = $"{value:0.000000000}";
                    break;
                case 8:
                    formatted = $"{value:0.00000000}";
                    break;
                case 7:
                    formatted = $"{value:0.0000000}";
                    break;
                case 6:
                    formatted = $"{value:0.000000}";
                    break;
                case 5:
                    formatted = $"{value:0.00000}";
                    break;
                case 4:
                    formatted = $"{value:0.0000}";
                    break;
                case 3:
                    formatted = $"{value:0.000}";
                    break;
                case 1:
                    formatted = $"{value:0.0}";
                    break;
                case 0:
                    formatted = $"{value:0}";
                    break;
                default:
                    formatted = $"{value:0.00}";
                    break;
            }
            return formatted;
        }

        /// <summary>
        /// Decimals follow the value span per label, range / MaxLabels: with range 0.05 and 10
        /// labels, 0.005 falls under 0.009 and gives 3 digits plus additionalDigits. At 1000 or
        /// more per label the value is scaled by the whole range instead, so a 5,000,000 range
        /// shows 2,500,000 as "2.50 M".
        /// </summary>
        internal virtual string LabelValue(double value, int additionalDigits = 0)
  		{
  			double min = AxisMinValue;
  			double bottomTop = Math.Abs(AxisMaxValue - min);
  			double numAbove = MathUtils.SafeDiv(bottomTop, MaxLabels);
			var useLongFormat = !Owner.Profile.AllAttributes.UseShortNumbersFormat.Value;

			if (value == -999999 || double.IsNaN(value))
                return "N/A";

            if (numAbove < 0.000009)
                return GetFormatWithDigits(value, 6 + additionalDigits, useLongFormat);

            if (numAbove < 0.00009)
                return GetFormatWithDigits(value, 5 + additionalDigits, useLongFormat);

            if (numAbove < 0.0009)
                return GetFormatWithDigits(value, 4 + additionalDigits, useLongFormat);

            if (numAbove < 0.009)
                return GetFormatWithDigits(value, 3 + additionalDigits, useLongFormat);

            if (numAbove < 1000)
                return GetFormatWithDigits(value, 2 + additionalDigits, useLongFormat);

            if (bottomTop < 1000000)
            {
                return $"{MathUtils.SafeDiv(value, 1000.0):0.00} K";
            }

            if (bottomTop < 1000000000)
            {
                return $"{MathUtils.SafeDiv(value, 1000000.0):0.00} M";
            }

            return $"{MathUtils.SafeDiv(value, 1000000000.0):0.00} B";
        }

        /// <summary>
        /// Builds the profit-and-loss text for one axis level. Each position's unrealized result is
        /// computed at that price, then summed or turned into a percent according to the display
        /// mode. The empty string returned when the column does not apply makes DrawThisLabel draw
        /// no second column.
        /// </summary>
        internal string GetPnlText(double value, bool cache = false, bool useRefPrice = false)
        {
            // The PnL column appears only on the custom price axis (the price band's; a study
            // band's axis is Custom too) when positions exist and a display mode is on.
            if (AxisType != ChartAxisType.Custom || BandOwner != Owner.BandPrice || Owner.ShowPnlOnPriceAxis == ShowPnlMode.None || Owner?.Positions == null)
            {
                return string.Empty;
            }

            // Results are cached by the owner per axis value; an empty cached string counts as a
            // miss and is recomputed.
            if (cache)
            {
                var cachedText = Owner.PnlCacheGet(value);
                if (!string.IsNullOrEmpty(cachedText))
                    return cachedText;
            }
            
            decimal amount = 0;
            var positions = new List<PnLCalculationResult>();

            // A sequence that is already a list is used as is; otherwise it is copied to one
            // before indexing.
            var positionsList = Owner.GetPositions() as IList<IPositionOnChart> ?? Owner.GetPositions().ToList();
            for (int i = 0; i < positionsList.Count; i++)
            {
                var position= positionsList[i];
                var avgPrice = position.AveragePrice.ToDecimal(0);
                // With useRefPrice, null is passed instead of the axis value as the reference
                // price.
                decimal? refPrice = useRefPrice ? null : value.ToDecimal(0);
                var calc = PnLCalculation.CalculateUnrealizedPnL(Owner.MainSecurity.ValuesSet, position.Quantity, avgPrice, position.Overnight, refPrice);
                positions.Add(calc);
            }

            var suffix = string.Empty;
            switch (Owner.ShowPnlOnPriceAxis)
            {
                case ShowPnlMode.Amount:
                    amount = positions.Sum(o => o.UnrealizedPnL);
                    break;
                case ShowPnlMode.Percent:
                    amount = CalculatePNLPercent(positions);
                    suffix = "%";
                    break;

                case ShowPnlMode.AmountDay:
                    amount = positions.Sum(o => o.DayUnrealizedPnL);
                    break;
                case ShowPnlMode.PercentDay:
                    amount = CalculatePNLPercent(positions, true);
                    suffix = "%";
                    break;
            }

            // Two decimals in the current culture; DrawThisLabel reads the leading sign of this
            // text to pick the colour.
            var result = $"{amount:0.00}{suffix}";

            if (cache)
            {
                Owner.PnlCacheSet(value, result);
            }

            return result;
        }

        /// <summary>
        /// Sums exposure minus unrealized result and the total exposure over all positions, whole
        /// or day-only, and hands both to the percent helper.
        /// </summary>
        private decimal CalculatePNLPercent(List<PnLCalculationResult> pnlData, bool dayOnly = false)
        {
            decimal pnl = 0;
            decimal totalCapital = 0;

            foreach (var item in pnlData)
            {
                pnl += dayOnly ? item.Exposure - item.DayUnrealizedPnL : item.Exposure - item.UnrealizedPnL;
                totalCapital += item.Exposure;
            }

            return PctCalculationHelper.CalculatePctChange(totalCapital, pnl, true);
        }

        /// <summary>
        /// Rounds a step up to the next "nice" value by scaling it into [1, 10) through recursion,
        /// picking the next of 1.5, 2, 2.5, 3, 4, 5 or 10, then scaling back. For example, 0.23
        /// becomes 2.3, then 2.5, then 0.25, and 37 becomes 40. Exact values also move up, so 5
        /// becomes 10, and zero stays zero.
        /// </summary>
        public static double AxisNextStep(double oldStep)
        {
            if (oldStep == 0)
            {
                return 0;
            }

            if (oldStep >= 10)
            {
                return 10 * AxisNextStep(.1 * oldStep);
            }

            if (oldStep < 1)
            {
                return .1 * AxisNextStep(oldStep * 10);
            }

            if (oldStep < 1.5)
            {
                return 1.5;
            }

            if (oldStep < 2)
            {
                return 2;
            }

            if (oldStep < 2.5)
            {
                return 2.5;
            }

            if (oldStep < 3)
            {
                return 3;
            }

            if (oldStep < 4)
            {
                return 4;
            }

            if (oldStep < 5)
            {
                return 5;
            }

            return 10;
        }

        /// <summary>
        /// Starts at range / (max labels + 1) and raises the step with AxisNextStep until the label
        /// count fits. With range 100 and max 10, it starts at 9.09, giving 11 labels, so the step
        /// rises to 10. That gives 10 labels and the loop ends with 10.
        /// </summary>
        protected virtual double CalcLabelsIncrement(int maxNumLabels)
        {
            int numBelow = maxNumLabels + 1;

            // A zero range returns 0, and DrawDefaultLabels then draws no labels.
            if (AxisRange == 0)
            {
                return AxisRange / 2;
            }

            double increment = MathUtils.SafeDiv(AxisRange, numBelow);

            if (maxNumLabels <= 0)
            {
                return AxisRange / 2;
            }

            do
            {
                double numAbove = MathUtils.SafeDiv(AxisRange, increment);

                // When range / step does not fit an int, the step is raised without updating the
                // label count.
                if (Math.Abs(numAbove) < 2147483647)
                {
                    numBelow = (int)Math.Round(numAbove);

                    if (numBelow > maxNumLabels)
                    {
                        increment = AxisNextStep(increment);
                    }
                }
                else
                {
                    try
                    {
                        increment = AxisNextStep(increment);
                    }
					catch
					{
						break;
					}
                }
            }
            while (!((increment < 0) || (numBelow <= maxNumLabels || increment >= 500)));
            return increment;
        }

        /// <summary>
        /// Widest of the min and max labels plus margin. When the price axis shows profit and loss,
        /// it adds room for the second column measured on the sample "-999.99%".
        /// </summary>
        public virtual int CalcMaxLabelWidth()
        {
            int retVal = Math.Max(LabelWidth(AxisMinValue), LabelWidth(AxisMaxValue)) + this.FirstColumnMargin;
            if (AxisType == ChartAxisType.Custom && BandOwner == Owner.BandPrice && Owner.ShowPnlOnPriceAxis != ShowPnlMode.None)
            {
                retVal = retVal + LabelWidth(this.SecondColumnMaxValue) + this.SecondColumnMargin;
            }

            return retVal;
        }

        public virtual double GetRange()
        {
            return AxisMaxValue - AxisMinValue;
        }

        /// <summary>
        /// Applied as a forced range, so later automatic SetAxisMinMax calls keep it. Without a
        /// center, positive bounds are pushed out: min 10 and max 20 at scale 2 become 5 to 40.
        /// </summary>
        public void Zoom(double scale, double? center = null, bool skipRelatedIndicators = false)
        {
            double min, max;
            if (!center.HasValue)
            {
                min = AxisMinValue > 0
                    ? AxisMinValue/scale
                    : AxisMinValue*scale;
                max = AxisMaxValue > 0
                    ? AxisMaxValue*scale
                    : AxisMaxValue/scale;
                SetAxisMinMax(min, max, true);
                return;
            }

            // With a center, distances to each bound are scaled: center 15, range 10 to 20 at
            // scale 2 becomes 5 to 25.
            var bottomDiff = center.Value - AxisMinValue;
            var topDiff = AxisMaxValue - center.Value;
            min = center.Value - bottomDiff*scale;
            max = center.Value + topDiff*scale;

            SetAxisMinMax(min, max, true);

            if (skipRelatedIndicators)
            {
                return;
            }

            if (BandOwner == null)
            {
                return;
            }

            // Only the centered path zooms the band's other indicator axes; they are called with
            // skipRelatedIndicators set, so they do not recurse back.
            foreach (var indicator in BandOwner.Indicators)
            {
                if (BandOwner.Axis != indicator.ChartAxis)
                {
                    indicator.ChartAxis.Zoom(scale, center, true);
                }
            }
        }

		/// <summary>
		/// Recomputes the label count from the current Height on each call, refreshing the cache
		/// MaxLabels reads.
		/// </summary>
		protected internal virtual double CalcIncrement()
		{
            CalculateMaxLabels();
            return CalcLabelsIncrement(_maxLabels);
		}

        /// <summary>
        /// Each label slot is the text height plus half the separation. TextHeight 14 with
        /// separation 10 gives 19, so Height 200 fits 10 labels; a height below one slot still gets
        /// 1.
        /// </summary>
        private void CalculateMaxLabels()
        {
            int maxLabels;
            int labelSpace = TextHeight;
            if (labelSpace > 0)
            {
                if (LabelsSeparation > 0)
                {
                    labelSpace += LabelsSeparation / 2;
                }

                maxLabels = Height / labelSpace;
                if (maxLabels == 0)
                {
                    maxLabels++;
                }
            }
            else
            {
                maxLabels = 1;
            }

            _maxLabels = maxLabels;
        }
        
        protected ChartSizeF MeasureLabel(double value)
		{
			return MeasureLabel(LabelValue(value));
		}
		
		protected virtual FontItemType LabelFont => FontItemType.Axis;
		
		/// <summary>
		/// Sets DrawInfo.CurrentFont to LabelFont before measuring, so the font later used for
		/// drawing is whatever the last measurement set.
		/// </summary>
		protected ChartSizeF MeasureLabel(string value)
		{
			if(Owner.Canvas != null)
			{
                DrawInfo.CurrentFont = LabelFont;
                return Owner.Canvas.MeasureString(value, this.DrawInfo.CurrentFont, new ChartSizeF(int.MaxValue, int.MaxValue));
			}
			return ChartSizeF.Empty;
		}

		/// <summary>
		/// Width rounded down plus one pixel, for the formatted label of the value.
		/// </summary>
		internal int LabelWidth(double value)
		{
			return (int)(MeasureLabel(LabelValue(value)).Width + 1);
		}

        internal int LabelWidth(string value)
		{
			return (int)(MeasureLabel(value).Width + 1);
		}

        /// <summary>
        /// Tick arrays have fixed size; once MaxTickCount - 1 ticks are stored, further ticks are
        /// refused with false, so the last slot stays unused.
        /// </summary>
        protected bool AddTick(int pos, bool drawGridLine, PenStyle style)
        {
            if (DrawInfo.NumTicks == DrawingInfo.MaxTickCount - 1)
            {
                return false;
            }

            DrawInfo.Ticks[DrawInfo.NumTicks] = pos;
            DrawInfo.GridOnTicks[DrawInfo.NumTicks] = drawGridLine;
            DrawInfo.TickStyle[DrawInfo.NumTicks] = style;
            DrawInfo.NumTicks++;

            return true;
        }

        /// <summary>
        /// The label box is centred on labelPos and raised by the canvas's vertical label offset.
        /// In mono layout, label and second column end 4 px left of the axis's right edge but never
        /// start closer to the axis line than the tick plus 1. Otherwise the label starts right
        /// after the tick. Returns the position just below the label.
        /// </summary>
        private int DrawThisLabel(int labelPos, string tmpStr, string secondColumnString = null)
        {
            var axisCanvas = Owner.Canvas.AxisLabelVerticalOffsetPx;
            ChartRectangleF textRect;
            if (Owner.UseMonoAxisLabels)
            {
                int width = (int) MeasureLabel(tmpStr).Width;
                int allW = width;
                if (!string.IsNullOrEmpty(secondColumnString))
                {
                    allW = SecondColumnOffset(width, secondColumnString) + (int)MeasureLabel(secondColumnString).Width;
                }
                
                //to the right
                int lx = AxisLine + Width - 4 - allW;
                //not too close to axis to avoid overlap
                int allowedX = AxisLine + TicksLength + 1;
                if (lx < allowedX)
                    lx = allowedX;

                textRect = ChartRectangleF.FromLTRB(lx,
                    labelPos - DrawInfo.LabelHeight - axisCanvas, lx + width,
                    labelPos + DrawInfo.LabelHeight - axisCanvas);
            }
            else
            {
                textRect = ChartRectangleF.FromLTRB(AxisLine + TicksLength + 1,
                    labelPos - DrawInfo.LabelHeight - axisCanvas, AxisLine + Width,
                    labelPos + DrawInfo.LabelHeight - axisCanvas);
            }

            Owner.Canvas.DrawString(tmpStr, DrawInfo.CurrentFont, DrawInfo.CurrentFontColor, textRect, ChartStringFormat.TitleFormatCenterVertical);
            if(!string.IsNullOrEmpty(secondColumnString))
            {
                // The second column reuses the label box, shifted right by SecondColumnOffset for
                // the measured label width.
                int offsetX = SecondColumnOffset(MeasureLabel(tmpStr).Width, secondColumnString);
                ChartColor color;
                // The P&L text is formatted in the current culture, whose minus may not be '-'
                // (U+2212 in Swedish, Norwegian or Finnish).
                if (secondColumnString.StartsWith(System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign, StringComparison.Ordinal))
                {
                    color = ChartColor.CandleDown;
                }
                else
                {
                    color = ChartColor.CandleUp;
                }
                
                ChartRectangleF shiftedRect = ChartRectangleF.FromLTRB((int)textRect.Left + offsetX, (int)textRect.Top, (int)textRect.Right + offsetX, (int)textRect.Bottom);
                
                Owner.Canvas.DrawString(secondColumnString, DrawInfo.CurrentFont, color, shiftedRect, ChartStringFormat.TitleFormatCenterVertical);
            }

            return (labelPos + (int)MeasureLabel(tmpStr).Height + 1);

        }

        /// <summary>
        /// A tick is recorded for every value, but the label is drawn only when its centre lies
        /// more than half a label height inside both edges. 0 is returned when the label is clipped
        /// or the tick buffer is full.
        /// </summary>
        private int InternalDrawLabel(int index, double value, int prevPos)
        {
            var labelPos = CalcAxisYPosValue(value);
            var bottomLimit = Height - (DrawInfo.LabelHeight/2);
            var topLimit = (DrawInfo.LabelHeight/2);

            if (!AddTick(labelPos, Owner.Profile.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal), DrawInfo.GridStyle))
                return 0;

            if (labelPos > topLimit && labelPos < bottomLimit)
            {
                _visibleLabelPositions.Add(labelPos);
                return DrawThisLabel(labelPos, LabelValue(value), GetPnlText(value, cache: true));
            }

            return 0;
        }

        /// <summary>
        /// Walks labels from the highest multiple of the step at or below max down to min. With
        /// step 10 and max 97, the start is 97 - 97 % 10 = 90, and integer-like steps above 1 are
        /// rounded down first. With step 0.25 and max 1.23, the start is floor(4.92) * 0.25 = 1.0.
        /// </summary>
        private void DrawDefaultLabels()
		{
			DrawInfo.Increment = CalcIncrement();
			if (DrawInfo.Increment == 0)
			    return;
			
            int tooCloseCount = 0;
			int prevLabelPos = 0;
			// Ranges needing 2000 or more steps draw no labels, matching the tick buffer size.
			if (Math.Abs(MathUtils.SafeDiv(AxisRange, DrawInfo.Increment)) < 2000)
			{
                double initialHigh;
			    if (DrawInfo.Increment > 1)
			    {
			        initialHigh = Math.Round(AxisMaxValue - 0.49999999999) -
			                       Math.Round(AxisMaxValue - 0.49999999999)%
			                       Math.Round(DrawInfo.Increment - 0.49999999999);
			    }
			    else
			    {
			        var multipleOfInc = (int) Math.Round(MathUtils.SafeDiv(AxisMaxValue, DrawInfo.Increment) - 0.49999999999);
			        initialHigh = DrawInfo.Increment*multipleOfInc;
                }

				//Increment might cause boundary error because of double-rounding. It might not exceed the value being checked by 1 ulp
				//solution: it there was double-rounding just move up by one increment so as to have ulp reserve.
                var closeToMax = MathUtils.SafeDiv(AxisMinValue - 0.000000000001, (1.000000000001));
                for (var value = initialHigh; value >= closeToMax; value = value - DrawInfo.Increment)
				{
                    prevLabelPos = InternalDrawLabel(-1, value, prevLabelPos);
                    // Stops after the fifth label that returns 0, clipped or refused.
                    if (prevLabelPos == 0)
                        tooCloseCount++;
                    if (tooCloseCount > 4)
                        return;
				}
			}
        }

        /// <summary>
        /// Draws only at tick positions where a label was actually drawn, and only when horizontal
        /// grid lines are on and IsIxdaTo is false. The full-width band line needs a band owner,
        /// but the short tick at the axis line is drawn either way.
        /// </summary>
        private void DrawGridLinesAndTicks()
        {
            if (DrawInfo.NumTicks == 0)
            {
                return;
            }

            if (!Owner.Profile.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal))
            {
                return;
            }

            int penWeight = Owner.Profile.PenWeight(ChartStylesType.MinorGridLines);
            var penStyle = Owner.Profile.Style(ChartStylesType.MinorGridLines);
            var penColor = ChartColor.ChartMinorGridLines;
            if (!ChartControlConsts.IsIxdaTo)
            {
                bool drawHorLinesAllowed = BandOwner != null;
                for (int i = 0; i < DrawInfo.NumTicks; i++)
                {
                    int pos = DrawInfo.Ticks[i];
                    if (_visibleLabelPositions.Contains(pos))
                    {
					if (drawHorLinesAllowed)
						Owner.Canvas.DrawLine(BandOwner.ChartBounds.X, pos, BandOwner.ChartBounds.Right, pos, penColor, penWeight, penStyle);
                
						Owner.Canvas.DrawLine(AxisLine, pos, AxisLine + TicksLength, pos, penColor, penWeight, penStyle);
				}
			}
		}
        }

		/// <summary>
		/// Resets ticks and measures before InternalCalcRange, then draws the axis line, labels and
		/// grid lines in that order. The second DaySeparatorStyle assignment wins over the profile
		/// style.
		/// </summary>
		protected override void InternalDraw()
		{
			if (Values == null || this.IsSubAxis)
			{
				return;
			}
			
			DrawInfo.NumTicks = 0;
            DrawInfo.LabelWidth = Math.Max(LabelWidth(AxisMinValue), LabelWidth(AxisMaxValue));
            DrawInfo.LabelHeight = TextHeight;
            
            InternalCalcRange();
			DrawInfo.AxisHeight = this.MinHeight;
            DrawInfo.GridStyle = Owner.Profile.Style(ChartStylesType.MajorGridLines);
            DrawInfo.DaySeparatorStyle = Owner.Profile.Style(ChartStylesType.MasterSessionLine);
            DrawInfo.DaySeparatorStyle = GlobalSettings.Get(GlobalParameter.DaySeparatorPenStyle, PenStyle.Dash);

            DrawInfo.CurrentPenColor = ChartColor.ChartMajorGridLines;
            DrawInfo.CurrentPenWeight = Owner.Profile.PenWeight(ChartStylesType.ChartBandLine);
            if (!ChartControlConsts.IsIxdaTo)
            {
                if (DrawInfo.CurrentPenWeight > 0)
                {
                    Owner.Canvas.DrawLine(AxisLine, 0, AxisLine, Height, DrawInfo.CurrentPenColor, DrawInfo.CurrentPenWeight, Owner.Profile.Style(ChartStylesType.ChartBandLine));
                }
            }
			DrawInfo.CurrentFont = FontItemType.Axis;
			DrawInfo.CurrentFontColor = ChartColor.ChartAxisText;
			// Any exception while drawing labels is swallowed, so the labels drawn so far still
			// get their grid lines.
			try
			{
			    // Cleared before each pass so grid lines match only this pass's labels.
			    _visibleLabelPositions.Clear();
				DrawDefaultLabels();
            }
			catch
			{
			}
            DrawGridLinesAndTicks();
		}

		/// <summary>
		/// Scratch state for one axis, reused across repaints; the tick arrays are allocated once
		/// with 2000 slots.
		/// </summary>
		protected class DrawingInfo
        {
			public const int MaxTickCount = 2000;
			public int[] Ticks = new int[MaxTickCount];
			public bool[] GridOnTicks = new bool[MaxTickCount];
            public PenStyle[] TickStyle = new PenStyle[MaxTickCount];
            public PenStyle GridStyle = PenStyle.Dot;
            public PenStyle DaySeparatorStyle = GlobalSettings.Get(GlobalParameter.DaySeparatorPenStyle, PenStyle.Solid);
			public DrawingInfo()
			{
				CurrentFontColor = ChartColor.ChartAxisText;
			}

			public int NumTicks {get;set;}
            public double Increment { get; set; }
            public int LabelHeight { get; set; }
            public int LabelWidth { get; set; }
            public int AxisHeight { get; set; }
            public ChartColor CurrentPenColor { get; set; }
            public int CurrentPenWeight { get; set; }
            public FontItemType CurrentFont { get; set; }
            public ChartColor CurrentFontColor { get; set; }
        }
	}
}
