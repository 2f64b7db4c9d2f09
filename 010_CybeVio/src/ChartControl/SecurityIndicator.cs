using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using Sessions;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// Kinds of chart indicators; a security's bars are NotSpecified.
    /// </summary>
    public enum IndicatorTypeEnum
    {
        NotSpecified,
        Study,
        Security
    }

    /// <summary>
    /// What the title shows of a security besides its symbol.
    /// </summary>
    public class SymbolInfo
    {
        public string Symbol { get; set; }

        public string CompanyName { get; set; }

        public string Sector { get; set; }

        public string Industry { get; set; }
    }

    /// <summary>
    /// The security whose bars the charts share: the values the last loaded chart data went into.
    /// </summary>
    public static class Security
    {
        public static ValuesSet MasterValues { get; internal set; }
    }

    /// <summary>
    /// Creates the shared security values the charts draw from.
    /// </summary>
    public static class SecurityManager
    {
        /// <summary>
        /// Makes an empty master security when none exists yet.
        /// </summary>
        public static void CreateMasterSecurity()
        {
            if (Security.MasterValues == null)
            {
                Security.MasterValues = new ValuesSet();
            }
        }

        /// <summary>
        /// Makes the given values the master security; the owner names who loaded them.
        /// </summary>
        public static void CreateSecurity(ValuesSet values, string owner)
        {
            Security.MasterValues = values ?? new ValuesSet();
        }
    }

    /// <summary>
    /// The bars of one security in a band: open, high, low and close from its values set, drawn in
    /// the chart's style, with the session calculator of its symbol and period.
    /// </summary>
    public class SecurityIndicator : ChartIndicator
    {
        public SecurityIndicator(ChartModel owner, IndicatorTypeEnum type, string symbol, Period period, int interval, ValuesSet values)
            : base(owner, owner?.BandPrice, null)
        {
            Type = type;
            Symbol = symbol;
            Period = period;
            Interval = interval;
            SetValuesSet(values);
        }

        public override string DefaultName => string.IsNullOrEmpty(Symbol) ? ObjectTypeName : Symbol;

        public override string ObjectTypeName => "Security";

        public override bool IsSecurityIndicator => true;

        public IndicatorTypeEnum Type { get; }

        public string Symbol { get; set; }

        public Period Period { get; set; }

        public int Interval { get; set; }

        public ValuesSet ValuesSet { get; private set; }

        /// <summary>
        /// The company, sector and industry of the symbol, when the host knows them.
        /// </summary>
        public SymbolInfo SymbolInfo { get; set; }

        /// <summary>
        /// The security indicator stands for its own security.
        /// </summary>
        public override SecurityIndicator Security => this;

        /// <summary>
        /// The session calculator of the values (null while none is set).
        /// </summary>
        public ISessionCalculator BarCalc => ValuesSet?.ChartCalculator;

        public ChartDrawingStyle DrawingStyle { get; set; } = ChartDrawingStyle.Candle;

        public override double OpenValue(int index) => ValueAt(ValuesSet?.OpenValues, index);

        public override double HighValue(int index) => ValueAt(ValuesSet?.HighValues, index);

        public override double LowValue(int index) => ValueAt(ValuesSet?.LowValues, index);

        public override double CloseValue(int index) => ValueAt(ValuesSet?.CloseValues, index);

        public override double BidValue(int index) => ValueAt(ValuesSet?.BidValues, index);

        public override double AskValue(int index) => ValueAt(ValuesSet?.AskValues, index);

        /// <summary>
        /// Takes new bars; the axis the bars are drawn on scales by their closes, and the chart
        /// hears when the studies on them must compute again.
        /// </summary>
        public override void SetValuesSet(ValuesSet valuesSet)
        {
            if (ValuesSet != null && Owner != null)
                ValuesSet.IndicatorsRecalcNeeded -= Owner.OnIndicatorsRecalcNeeded;
            ValuesSet = valuesSet;
            if (valuesSet != null && Owner != null)
                valuesSet.IndicatorsRecalcNeeded += Owner.OnIndicatorsRecalcNeeded;
            if (ChartAxis != null)
                ChartAxis.Values = valuesSet?.CloseValues;
        }

        /// <summary>
        /// The lows and highs of the visible bars, widened by the working orders' prices the chart
        /// gathered (OrdersMinPrice, OrdersMaxPrice; zero when none): the price axis is a custom
        /// axis, so AdjustChart scales it by this range, and an order outside it is not drawn.
        /// </summary>
        public override void GetMinMax(int first, int last, ref double min, ref double max, bool reset)
        {
            if (ValuesSet == null)
                return;

            ValuesSet.HighValues.InternalMinMax(ref min, ref max, first, last, reset);
            ValuesSet.LowValues.InternalMinMax(ref min, ref max, first, last);
            // The shown bid and ask widen the range as the first pass does; as there, a zero bid or
            // ask cannot pull the minimum down to 0.
            var attributes = Owner?.Profile?.AllAttributes;
            if (attributes != null)
                foreach (var (shown, values) in new[] { (attributes.BidPriceShowLine.Value || attributes.BidPriceShowIndicator.Value, ValuesSet.BidValues), (attributes.AskPriceShowLine.Value || attributes.AskPriceShowIndicator.Value, ValuesSet.AskValues) })
                {
                    var low = min;
                    if (shown)
                        values.InternalMinMax(ref low, ref max, first, last);
                    if (low > 0)
                        min = low;
                }
            if (Owner?.OrdersMinPrice > decimal.Zero)
                min = System.Math.Min((double)Owner.OrdersMinPrice, min);
            if (Owner?.OrdersMaxPrice > decimal.Zero)
                max = System.Math.Max((double)Owner.OrdersMaxPrice, max);
        }

        /// <summary>
        /// Draws each visible bar as a candle: a wick from low to high and a body from open to
        /// close, up bars in the up colour.
        /// </summary>
        protected override void InternalDraw()
        {
            var canvas = Owner?.Canvas;
            var axis = ChartAxis;
            var bottom = Owner?.BottomAxis;
            if (canvas == null || axis == null || bottom == null || ValuesSet == null || ValuesSet.Count == 0)
                return;

            int bandTop = BandOwner?.ChartBounds.Top ?? 0;
            int half = System.Math.Max(1, Owner.BarWidth / 2);
            int from = System.Math.Max(Owner.FirstVisibleIndex, 0);
            int to = System.Math.Min(Owner.LastVisibleIndex, ValuesSet.LastBarIndex);
            Owner.TryConstrainSeriesDrawRange(ref from, ref to);
            for (int i = from; i <= to; i++)
            {
                int x = bottom.CalcXPosIndex(i) - Left;
                int open = axis.CalcChartYPosValue(OpenValue(i)) - bandTop;
                int high = axis.CalcChartYPosValue(HighValue(i)) - bandTop;
                int low = axis.CalcChartYPosValue(LowValue(i)) - bandTop;
                int close = axis.CalcChartYPosValue(CloseValue(i)) - bandTop;
                var color = IsUpColorBar(i) ? ChartColor.CandleUp : ChartColor.CandleDown;
                // The main security's visible bars give the high and low the chart marks.
                if (ReferenceEquals(this, Owner.MainSecurity))
                    Owner.VisibleHighLowPrices.Calculate(x, this, i);

                canvas.DrawLine(x, high, x, low, color, 1, PenStyle.Solid);
                int top = System.Math.Min(open, close);
                canvas.FillRectangle(color, new ChartRectangle(x - half, top, 2 * half, System.Math.Max(1, System.Math.Abs(close - open))));
            }
        }

        private static double ValueAt(ChartSeriesValues values, int index)
        {
            if (values == null || index < 0 || index >= values.Count)
                return double.NaN;
            return values[index];
        }
    }
}
