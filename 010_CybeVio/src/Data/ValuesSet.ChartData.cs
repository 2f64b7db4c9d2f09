using BaseUtils.Interfaces;
using RalvoLio.DataClient.Charts;
using RalvoLio.Models.DataClient.Interfaces;

namespace CybeVio.Data
{
    /// <summary>
    /// The chart data provider loads a symbol's history bars into the set it subscribes.
    /// </summary>
    public partial class ValuesSet : IChartData
    {
        /// <summary>
        /// Whether the VWAP study runs over all sessions; set by the chart window from its VWAP type.
        /// </summary>
        public bool VWAPAll { get; set; } = true;

        /// <summary>
        /// What one unit of the price is worth per contract (100 for an option), from the symbol's
        /// level 1 data, so the price axis values a position as the portfolio does.
        /// </summary>
        public double ContractMultiplier { get; private set; } = 1d;

        /// <summary>
        /// Replaces the bars with the history bars given (dates as OLE automation dates, in the
        /// order given), the last one taking the symbol's bid and ask from its level 1 data, then
        /// asks the indicators to compute again.
        /// </summary>
        public void LoadData(string symbol, IChartBar[] bars, ILevel1DataEx level1Data)
        {
            Symbol = symbol;
            ContractMultiplier = level1Data?.ContractMultiplier ?? 1d;
            using (SuspendIndicatorsRecalc())
            {
                Clear();
                double length = PeriodLength(Period, Interval);
                foreach (var bar in bars ?? System.Array.Empty<IChartBar>())
                {
                    if (!InShownSession(bar.DateTime, length))
                        continue;
                    AddBar(bar.DateTime.ToOADate(), bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
                }

                if (level1Data != null)
                    UpdateQuote(level1Data.Bid, level1Data.Ask);

                RecalcAllIndicators();
            }
        }

        /// <summary>
        /// A trade of the symbol: the bar holding its time takes it as its close (and high or low
        /// past them) and adds its size; a time past the last bar starts a bar at the price. Tick
        /// charts, whose bars have no length, take no trades.
        /// </summary>
        public void AddTrade(System.DateTime time, double price, long size)
        {
            double length = PeriodLength(Period, Interval);
            if (Period != Sessions.Period.Day && length <= 0 || !InShownSession(time, 0))
                return;

            double slot = BarSlot(time, Period, length);
            if (Count > 0 && slot == LastDateTime)
            {
                int last = LastBarIndex;
                AddBar(slot, OpenValues[last], System.Math.Max(HighValues[last], price), System.Math.Min(LowValues[last], price), price, VolumeValues[last] + size);
            }
            else
            {
                AddBar(slot, price, price, price, price, size);
            }
        }

        /// <summary>
        /// Whether a bar (its start and length in days) or a trade (length 0) falls in a session
        /// the chart shows: with All Sessions off (the session calculator's visible sessions) an
        /// intraday bar is kept when its last moment lies in the regular session, so pre- and
        /// post-market bars are not shown. Daily bars, and sets showing every session, keep all.
        /// </summary>
        private bool InShownSession(System.DateTime time, double length)
        {
            if (ChartCalculator == null || Period >= Sessions.Period.Day || ChartCalculator.GetSessionTypesVisible() == ChartCalculator.GetSessionTypesAvailable())
                return true;
            ChartCalculator.FitDateTimeIntoBarOld(time.ToOADate() + System.Math.Max(0d, length - (1d / 86400)), false, out var visualX);
            return visualX != 0;
        }

        /// <summary>
        /// The symbol's bid and ask: the last bar takes them (the bars after it start with them).
        /// </summary>
        public void UpdateQuote(double bid, double ask)
        {
            if (Count == 0)
                return;

            BidValues[LastBarIndex] = bid;
            AskValues[LastBarIndex] = ask;
            ValueModified?.Invoke(this, new ValueModifiedEventArgs(LastBarIndex));
        }

        /// <summary>
        /// The data server's update of the symbol's current bar, of the given length in minutes:
        /// a set of bars of that length takes it in place of the bar of its time (or as a new
        /// last bar); sets of another bar size take the symbol's trades instead.
        /// </summary>
        public void UpdateBar(System.DateTime time, int minutes, double open, double high, double low, double close, double volume)
        {
            if (PeriodLength(Period, Interval) == minutes / 1440d && InShownSession(time, minutes / 1440d))
                AddBar(time.ToOADate(), open, high, low, close, volume);
        }
    }
}
