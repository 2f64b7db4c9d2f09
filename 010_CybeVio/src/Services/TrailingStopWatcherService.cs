/*
 * Tracks pegged forex orders and recomputes each one's chart price as a trailing stop from the
 * bars in a ValuesSet. Each tracked trade maps to a TradeData that holds the bar index of the
 * order's date and the most extreme value seen in later bars: the lowest low for buys, the highest
 * high for sells. Each new extreme sets trade.PriceFromCharts to that extreme offset by the peg
 * difference. Orders enter through AddOrder or ReplaceOrders. Bar changes arrive through the
 * ValuesSet's ValueModified event, and trade changes through each New trade's Updated event. Every
 * path that reads or changes the dictionary takes the one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils;
using CybeVio.Data;
using RalvoLio.FixAPI.Enums;

namespace CybeVio.Services
{
    public class TrailingStopWatcherService : IDisposable
    {
        /// <summary>
        /// Setting this moves the ValueModified subscription and rebuilds every tracked trade's
        /// data.
        /// </summary>
        private ValuesSet? _valuesSet;

        private readonly object _lock = new object();

        /// <summary>
        /// A value is null when no ValuesSet existed as its data was created; both bar handlers
        /// skip such trades.
        /// </summary>
        private readonly Dictionary<ChartTrade, TradeData?> _dictionary = new Dictionary<ChartTrade, TradeData?>();

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Only the explicit Dispose path detaches events and clears orders; the finalizer path
            // touches no other objects.
            if (disposing)
            {
                // Assigning null through the property unsubscribes from the current ValuesSet.
                ValuesSet = null;
                ClearOrders();
            }

            _disposed = true;
        }

        ~TrailingStopWatcherService()
        {
            Dispose(false);
        }

        public ValuesSet? ValuesSet
        {
            get => _valuesSet;
            set
            {
                // Assigning the same instance again does nothing, so data and subscriptions stay
                // intact.
                if (ReferenceEquals(_valuesSet, value))
                    return;

                if (_valuesSet != null)
                    _valuesSet.ValueModified -= ValuesSetOnValueModified;

                _valuesSet = value;

                if (_valuesSet != null)
                    _valuesSet.ValueModified += ValuesSetOnValueModified;

                lock (_lock)
                {
                    // ToList takes a snapshot of the keys, because assigning through the indexer
                    // while enumerating Keys would invalidate the enumerator.
                    foreach (ChartTrade trade in _dictionary.Keys.ToList())
                        _dictionary[trade] = CreateData(trade);
                }
            }
        }

        public void AddOrder(ChartTrade trade)
        {
            // Only pegged forex orders are tracked; a null trade also stops here, since the
            // null-conditional gives null.
            if (trade?.OrderType != FixOrderType.Forex_Pegged)
                return;

            if (trade.Status == FixOrderStatus.Filled)
                return;

            if (trade.Status == FixOrderStatus.Rejected)
                return;

            lock (_lock)
            {
                TradeData? data = CreateData(trade);

                _dictionary[trade] = data;

                // This runs after CreateData. It sets PriceFromCharts to StopPrice when there is
                // no price yet, or when data exists but has not calculated one. A price already
                // computed from bars is kept, and so is any existing price when the data is null.
                UpdateInitialPrice(trade, data);
            }
        }

        public void RemoveOrder(ChartTrade trade)
        {
            lock (_lock)
            {
                if (trade != null)
                {
                    trade.Updated -= TradeOnUpdated;
                    _dictionary.Remove(trade);
                }
            }
        }

        public void ClearOrders()
        {
            lock (_lock)
            {
                foreach (ChartTrade trade in _dictionary.Keys)
                    trade.Updated -= TradeOnUpdated;

                _dictionary.Clear();
            }
        }

        public void ReplaceOrders(IReadOnlyList<ChartTrade> trades)
        {
            lock (_lock)
            {
                // Trades missing from the new list are dropped and unseen ones are added, while
                // trades in both stay untouched; RemoveOrder and AddOrder take the same lock
                // again, which Monitor allows on the same thread.
                foreach (ChartTrade trade in _dictionary.Keys.ToList())
                {
                    if (!trades.Contains(trade))
                        RemoveOrder(trade);
                }

                foreach (ChartTrade trade in trades)
                {
                    if (!_dictionary.ContainsKey(trade))
                        AddOrder(trade);
                }
            }
        }

        private void ValuesSetOnValueModified(object sender, ValuesSet.ValueModifiedEventArgs e)
        {
            lock (_lock)
            {
                foreach (KeyValuePair<ChartTrade, TradeData?> p in _dictionary)
                {
                    TradeData? data = p.Value;

                    if (data == null)
                        continue;

                    // The sentinel index -999,999 is below any non-negative bar index, so trades
                    // with no matched bar pass this check.
                    if (data.Index >= e.Index)
                        continue;

                    // Only trades without a matched bar look for it again, since the modified bars
                    // may now reach the order date.
                    if (data.IsValidIndex())
                        continue;

                    data.UpdateIndex(ValuesSet!);
                }
            }

            // UpdateData runs after this lock is released and takes the lock itself.
            UpdateData(e.Index);
        }

        private void UpdateData(int index)
        {
            if (ValuesSet == null)
                return;

            // Bars without volume are ignored for highs and lows.
            if (ValuesSet.VolumeValues[index] <= 0)
                return;

            decimal high = (decimal)ValuesSet.HighValues[index];
            decimal low = (decimal)ValuesSet.LowValues[index];

            lock (_lock)
            {
                foreach (KeyValuePair<ChartTrade, TradeData?> p in _dictionary)
                {
                    var trade = p.Key;
                    var data = p.Value;

                    if (data == null)
                        continue;

                    if (data.IsValidIndex() == false)
                        continue;

                    // Only bars after the order's own bar count.
                    if (data.Index >= index)
                        continue;

                    // Only a new extreme reprices the trade; a bar that does not beat it leaves
                    // the price unchanged.
                    if (data.TryUpdateHighLow(high, low) == false)
                        continue;

                    UpdateTrade(trade, data);
                }
            }
        }

        /// <summary>
        /// Builds fresh TradeData and replays every bar from the one after the order's bar up to,
        /// but not including, LastBarIndex, so the extreme and the price catch up with the history.
        /// </summary>
        private TradeData? CreateData(ChartTrade trade)
        {
            var data = new TradeData(trade);

            if (trade.Status == FixOrderStatus.New)
            {
                // Unsubscribing first keeps repeated CreateData calls from attaching the handler
                // twice; only New orders listen for updates.
                trade.Updated -= TradeOnUpdated;
                trade.Updated += TradeOnUpdated;
            }

            ValuesSet? valuesSet = ValuesSet;
            // Without a ValuesSet this returns null, though a New trade has already been
            // subscribed above.
            if (ValuesSet == null)
                return null;

            data.UpdateIndex(ValuesSet);

            // If the order date matches no bar, the data keeps the sentinel index so a later
            // ValueModified can match it.
            if (data.IsValidIndex() == false)
                return data;

            for (int index = data.Index + 1; index < valuesSet.LastBarIndex; index++)
            {
                if (valuesSet.VolumeValues[index] <= 0)
                    continue;

                decimal high = (decimal)valuesSet.HighValues[index];
                decimal low = (decimal)valuesSet.LowValues[index];

                if (data.TryUpdateHighLow(high, low) == false)
                    continue;

                UpdateTrade(trade, data);
            }

            return data;
        }

        private void TradeOnUpdated(object sender, EventArgs e)
        {
            lock (_lock)
            {
                if (sender is not ChartTrade trade)
                    return;

                // GetValueOrDefault gives null for a trade that is no longer tracked.
                UpdateInitialPrice(trade, _dictionary.GetValueOrDefault(trade));

                // While the trade stays New, only its initial price is refreshed; any other status
                // ends the subscription and rebuilds its data, which replays the bars again.
                if (trade.Status == FixOrderStatus.New)
                    return;

                trade.Updated -= TradeOnUpdated;

                _dictionary[trade] = CreateData(trade);
            }
        }

        private void UpdateTrade(ChartTrade trade, TradeData data)
        {
            trade.PriceFromCharts = data.CalculatePrice(trade.PegDifference, trade.PegOffsetType);
        }

        private void UpdateInitialPrice(ChartTrade trade, TradeData? data)
        {
            if (trade.PriceFromCharts != null)
            {
                if (data?.Calculated is not false)
                    return;
            }

            trade.PriceFromCharts = trade.StopPrice;
        }

        /// <summary>
        /// Trailing state for one order: its side and date, the bar index matching that date, and
        /// the running extreme.
        /// </summary>
        private class TradeData
        {
            public TradeData(ChartTrade trade)
            {
                Side = trade.Side;
                OrderType = trade.OrderType;
                // A zero OADate means the trade carries no date, so the current UTC time, passed
                // through DatesExtensions, becomes the order date.
                Date = trade.DateAsOADate != 0d ? trade.DateAsOADate : DatesExtensions.GetNewYorkDateTimeFromAnotherZoneDateTime(DateTime.UtcNow).ToOADate();
            }

            /// <summary>
            /// -999,999 means no bar has been matched to the order date yet.
            /// </summary>
            public int Index { get; private set; } = -999_999;

            public FixSide Side { get; }

            public FixOrderType OrderType { get; }

            /// <summary>
            /// Highest and Lowest start at opposite extremes, so the first counted bar always sets
            /// a new extreme.
            /// </summary>
            public decimal Highest { get; private set; } = decimal.MinValue;

            public decimal Lowest { get; private set; } = decimal.MaxValue;

            public double Date { get; }

            public bool IsValidIndex()
            {
                return Index != -999_999;
            }

            public bool Calculated { get; private set; }

            /// <summary>
            /// Buys trail the lowest low and sells the highest high; a bar counts only when it
            /// strictly beats the current extreme, and other sides never update.
            /// </summary>
            public bool TryUpdateHighLow(decimal high, decimal low)
            {
                switch (Side)
                {
                    case FixSide.Buy:
                    case FixSide.BuyMinus:
                        if (low >= Lowest)
                            return false;

                        Lowest = low;
                        return true;
                    case FixSide.Sell:
                    case FixSide.SellShort:
                        if (high <= Highest)
                            return false;

                        Highest = high;
                        return true;
                    default:
                        return false;
                }
            }

            public void UpdateIndex(ValuesSet valuesSet)
            {
                if (valuesSet == null)
                    return;

                // If the order date lies after the last bar, Index keeps its previous value.
                if (valuesSet.LastDateTime < Date)
                    return;

                Index = valuesSet.DateValues.IndexOf(Date, false);
            }

            /// <summary>
            /// With diff 2, a buy with Lowest 50 gives 52 as an absolute offset or 51 as a percent;
            /// a sell with Highest 50 gives 48 or 49.
            /// </summary>
            public decimal CalculatePrice(decimal diff, FixPegOffsetType offsetType)
            {
                // Setting this tells UpdateInitialPrice that the chart price now comes from the
                // bars and must not be reset to the stop price.
                Calculated = true;
                // The ticket sends its percent trail as TrailingAmountPercent.
                bool percent = offsetType is FixPegOffsetType.Percentage or FixPegOffsetType.TrailingAmountPercent;

                switch (Side)
                {
                    case FixSide.Buy:
                    case FixSide.BuyMinus:
                        return percent ? Lowest * (decimal.One + ToPercentage(diff)) : Lowest + diff;
                    case FixSide.Sell:
                    case FixSide.SellShort:
                        return percent ? Highest * (decimal.One - ToPercentage(diff)) : Highest - diff;
                    default:
                        return decimal.Zero;
                }
            }

            private static decimal ToPercentage(decimal difference)
            {
                // A difference of 2 becomes 0.02.
                return difference / 100;
            }
        }
    }
}
