using System;
using System.Collections.Generic;
using BaseUtils.Markets;
using CybeVio.ChartControl;
using CybeVio.Interfaces;
using Sessions;

namespace CybeVio.Data
{
    /// <summary>
    /// The bars of one security: one date, open, high, low, close, volume, bid and ask value per
    /// bar index, from FirstBarIndex to LastBarIndex. Each added or changed bar (and each quote
    /// the last bar takes) raises ValueModified with its index.
    /// </summary>
    public partial class ValuesSet : IPriceData
    {
        public class ValueModifiedEventArgs : EventArgs
        {
            public ValueModifiedEventArgs(int index)
            {
                Index = index;
            }

            public int Index { get; }
        }

        public event EventHandler<ValueModifiedEventArgs> ValueModified;

        public ChartDateValues DateValues { get; } = new ChartDateValues();

        public ChartSeriesValues OpenValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues HighValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues LowValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues CloseValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues VolumeValues { get; } = new ChartSeriesValues();

        public string Symbol { get; set; }

        public string Exchange { get; private set; } = string.Empty;

        public Period Period { get; private set; } = Period.Daily;

        public int Interval { get; private set; } = 1;

        /// <summary>
        /// The most bars the set keeps (0: no limit); with a circular buffer the oldest bars go.
        /// </summary>
        public int MaxBars { get; private set; }

        public ChartBufferType BufferType { get; private set; } = ChartBufferType.AllPresent;

        /// <summary>
        /// True while the set receives real-time bars.
        /// </summary>
        public bool IsLive { get; set; }

        public bool IsEnabledHeikinAshi { get; set; }

        /// <summary>
        /// The average price of the position held in the symbol (0: none).
        /// </summary>
        public double PositionAvgPrice { get; private set; }

        /// <summary>
        /// Takes the average price of the position held in the symbol; with
        /// <paramref name="performInvalidation"/> the indicators compute again with it.
        /// </summary>
        public void UpdatePositionAvgPrice(double price, bool performInvalidation)
        {
            PositionAvgPrice = price;
            if (performInvalidation)
                RecalcAllIndicators();
        }

        /// <summary>
        /// The session calculator of the symbol's exchange (null for an exchange without sessions).
        /// </summary>
        public ISessionCalculator ChartCalculator { get; private set; }

        public ChartSeriesValues BidValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues AskValues { get; } = new ChartSeriesValues();

        /// <summary>
        /// The first and last bar dates (0 while the set is empty).
        /// </summary>
        public double RangeStart => Count > 0 ? DateValues[0] : 0d;

        public double RangeEnd => LastDateTime;

        public double Last => LastValue(CloseValues);

        public double Bid => LastValue(BidValues);

        public double Ask => LastValue(AskValues);

        public double High => LastValue(HighValues);

        public double Low => LastValue(LowValues);

        /// <summary>
        /// The previous day's close: the close of the last bar dated before the last bar's day (on
        /// a daily chart, the bar before the last one) that is not a post-market bar, so the
        /// regular session's close, as Level 1's previous close and the Previous Close study; 0
        /// without one.
        /// </summary>
        public double PrevClose
        {
            get
            {
                for (int i = LastBarIndex; i > FirstBarIndex; i--)
                    if (Math.Floor(DateValues[i - 1]) != Math.Floor(DateValues[LastBarIndex]) && !IsPostMarket(DateValues[i - 1]))
                        return CloseValues[i - 1];
                return 0d;
            }
        }

        /// <summary>
        /// True for a date in its exchange's post-market session (whose session's start reads as
        /// PostSessionEnded); false without a session calculator.
        /// </summary>
        internal bool IsPostMarket(double date) => ChartCalculator?.GetSessionTypeOld(ChartCalculator.CalcCurrentSessionOld(date)) == SessionType.PostSessionEnded;

        private int _suspendRecalc;
        private bool _recalcPending;

        /// <summary>
        /// Raised when the indicators on these bars must compute again.
        /// </summary>
        public event EventHandler IndicatorsRecalcNeeded;

        /// <summary>
        /// Names the symbol, exchange and bar size of the set and how many bars it keeps, and picks
        /// the exchange's session calculator. The bars held so far are dropped.
        /// </summary>
        public void Initialize(string symbol, string exchange, Period period, int interval, int maxBars, ChartBufferType bufferType, double shift, bool isLive, int sessionsVisible)
        {
            Symbol = symbol;
            Exchange = exchange ?? string.Empty;
            Period = period;
            Interval = interval;
            MaxBars = maxBars;
            BufferType = bufferType;
            IsLive = isLive;
            Clear();

            ChartCalculator = SessionCalculator.GetCalculator(DefaultMarketSessionsManager.DefaultSessionsManager, string.IsNullOrEmpty(Exchange) ? "NYSE" : Exchange, symbol, period, interval, (int)shift);
            if (ChartCalculator != null && sessionsVisible != 0)
            {
                ChartCalculator.SessionsVisible = sessionsVisible;
            }
        }

        /// <summary>
        /// The bars of this set merged into bars of a larger size (interval times its own, or a
        /// day): each new bar takes the first open, the highest high, the lowest low, the last
        /// close and the summed volume. Null when the size cannot be made from these bars.
        /// </summary>
        public ValuesSet GenerateSubValues(Period period, int interval)
        {
            double size = PeriodLength(period, interval);
            double own = PeriodLength(Period, Interval);
            if (size <= 0 || own <= 0 || size < own)
            {
                return null;
            }

            var result = new ValuesSet();
            result.Initialize(Symbol, Exchange, period, interval, MaxBars, BufferType, 0d, IsLive, ChartCalculator?.SessionsVisible ?? 0);

            for (int i = 0; i < Count; i++)
            {
                double slot = BarSlot(DateTime.FromOADate(DateValues[i]), period, size);
                if (result.Count > 0 && result.LastDateTime == slot)
                {
                    int last = result.LastBarIndex;
                    result.AddBar(slot, result.OpenValues[last], Math.Max(result.HighValues[last], HighValues[i]), Math.Min(result.LowValues[last], LowValues[i]), CloseValues[i], result.VolumeValues[last] + VolumeValues[i]);
                }
                else
                {
                    result.AddBar(slot, OpenValues[i], HighValues[i], LowValues[i], CloseValues[i], VolumeValues[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// The start of the bar of the given size (in days) that holds the time: the day for daily
        /// bars, else found on whole ticks, so times on a bar's edge start that bar.
        /// </summary>
        private static double BarSlot(DateTime time, Period period, double size)
        {
            return period == Period.Day ? time.Date.ToOADate() : new DateTime(time.Ticks - (time.Ticks % TimeSpan.FromDays(size).Ticks)).ToOADate();
        }

        /// <summary>
        /// Asks the indicators to compute again, or, while suspended, once the suspension ends.
        /// </summary>
        public void RecalcAllIndicators()
        {
            if (_suspendRecalc > 0)
            {
                _recalcPending = true;
                return;
            }

            IndicatorsRecalcNeeded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Holds indicator recalculation back until the returned scope is disposed.
        /// </summary>
        public IDisposable SuspendIndicatorsRecalc()
        {
            _suspendRecalc++;
            return new UsingScope(() =>
            {
                _suspendRecalc--;
                if (_suspendRecalc == 0 && _recalcPending)
                {
                    _recalcPending = false;
                    RecalcAllIndicators();
                }
            });
        }

        private void Clear()
        {
            DateValues.Clear();
            OpenValues.Clear();
            HighValues.Clear();
            LowValues.Clear();
            CloseValues.Clear();
            VolumeValues.Clear();
            BidValues.Clear();
            AskValues.Clear();
        }

        private static double LastValue(ChartSeriesValues values) => values.Count > 0 ? values[values.LastBarIndex] : 0d;

        /// <summary>
        /// The length of one bar in days (0 for tick bars).
        /// </summary>
        internal static double PeriodLength(Period period, int interval)
        {
            switch (period)
            {
                case Period.Second:
                    return interval / 86400d;
                case Period.Minute:
                    return interval / 1440d;
                case Period.Hour:
                    return interval / 24d;
                case Period.Day:
                    return interval;
                default:
                    return 0;
            }
        }

        public int FirstBarIndex => DateValues.FirstBarIndex;

        public int Count => DateValues.Count;

        public int LastBarIndex => DateValues.LastBarIndex;

        /// <summary>
        /// The date of the last bar as an OLE automation date, 0 while the set holds no bar.
        /// </summary>
        public double LastDateTime => Count > 0 ? DateValues[LastBarIndex] : 0d;

        /// <summary>
        /// Appends a bar, or, when the date is the last bar's date, updates that bar in place. A
        /// date before the last bar's date is refused and answers -1. Returns the bar's index.
        /// </summary>
        public int AddBar(double date, double open, double high, double low, double close, double volume)
        {
            int index;
            if (Count > 0 && date == LastDateTime)
            {
                index = LastBarIndex;
                OpenValues[index] = open;
                HighValues[index] = high;
                LowValues[index] = low;
                CloseValues[index] = close;
                VolumeValues[index] = volume;
            }
            else
            {
                if (Count > 0 && date < LastDateTime)
                    return -1;

                DateValues.Add(date);
                OpenValues.Add(open);
                HighValues.Add(high);
                LowValues.Add(low);
                CloseValues.Add(close);
                VolumeValues.Add(volume);
                // A new bar starts at the last bar's bid and ask; the first has none.
                BidValues.Add(Count > 1 ? Bid : double.NaN);
                AskValues.Add(Count > 1 ? Ask : double.NaN);
                index = LastBarIndex;
            }

            ValueModified?.Invoke(this, new ValueModifiedEventArgs(index));
            return index;
        }
    }

    /// <summary>
    /// One growing series of a ValuesSet, one value per bar index starting at 0.
    /// </summary>
    public class ChartSeriesValues : IInternalChartValues
    {
        private readonly List<double> _values = new List<double>();

        public int FirstBarIndex => 0;

        public int LastBarIndex => _values.Count - 1;

        public int Count => _values.Count;

        public int BeginValidOffset { get; set; }

        public double this[int barIndex]
        {
            get => _values[barIndex];
            set => _values[barIndex] = value;
        }

        internal void Add(double value)
        {
            _values.Add(value);
        }

        internal void Clear()
        {
            _values.Clear();
        }

        /// <summary>
        /// Widens min and max by the values from fromIndex to toIndex (clamped to the series); with
        /// reset the first value starts them afresh. Missing values (-999999, NaN) are skipped.
        /// </summary>
        public void InternalMinMax(ref double min, ref double max, int fromIndex, int toIndex, bool reset = false)
        {
            bool started = !reset;
            for (int i = Math.Max(0, fromIndex); i <= Math.Min(toIndex, LastBarIndex); i++)
            {
                double v = _values[i];
                if (double.IsNaN(v) || v == -999999)
                    continue;

                if (!started)
                {
                    min = max = v;
                    started = true;
                    continue;
                }

                if (v < min) min = v;
                if (v > max) max = v;
            }
        }

        /// <summary>
        /// The lowest value from fromIndex to toIndex (clamped to the series); NaN when none.
        /// </summary>
        public double InternalRangeMin(int fromIndex, int toIndex)
        {
            double min = double.NaN, max = double.NaN;
            InternalMinMax(ref min, ref max, fromIndex, toIndex, true);
            return min;
        }

        public double InternalRangeMax(int fromIndex, int toIndex)
        {
            double min = double.NaN, max = double.NaN;
            InternalMinMax(ref min, ref max, fromIndex, toIndex, true);
            return max;
        }

        public double InternalRangeStdDev(int fromIndex, int toIndex)
        {
            int count = toIndex - fromIndex + 1;
            if (count <= 0)
                return 0;

            double sum = 0;
            for (int i = fromIndex; i <= toIndex; i++)
                sum += this[i];
            double mean = sum / count;

            double squares = 0;
            for (int i = fromIndex; i <= toIndex; i++)
            {
                double d = this[i] - mean;
                squares += d * d;
            }

            return Math.Sqrt(squares / count);
        }
    }

    /// <summary>
    /// The bar dates of a ValuesSet (OLE automation dates, rising).
    /// </summary>
    public sealed class ChartDateValues : ChartSeriesValues
    {
        /// <summary>
        /// The index of the bar holding the date: the last bar whose date is not after it. A date
        /// before the first bar answers -1. A date past the last bar answers the last bar, unless
        /// dontAddIfNotExist asks for existing bars only, which answers -1 there too. A date within
        /// 1E-9 of a day (under a millisecond) of a bar's date is that bar's: a date worked out by
        /// adding bar lengths (the view's end three one-minute bars past 10:06) can fall a hair
        /// short of the bar's own date (10:09).
        /// </summary>
        public int IndexOf(double date, bool dontAddIfNotExist)
        {
            if (Count == 0 || date < this[0] - 1E-9)
                return -1;

            if (date > this[LastBarIndex] + 1E-9 && dontAddIfNotExist)
                return -1;

            date += 1E-9;

            int low = 0;
            int high = LastBarIndex;
            while (low < high)
            {
                int middle = (low + high + 1) / 2;
                if (this[middle] <= date)
                    low = middle;
                else
                    high = middle - 1;
            }

            return low;
        }
    }
}
