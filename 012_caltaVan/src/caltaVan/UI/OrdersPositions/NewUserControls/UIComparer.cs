/*
 * Two equality comparers decide whether a position or a Level 1 quote has changed by comparing
 * listed field values, and a generic comparer orders items of any type by one property chosen by
 * name. The sort comparer loads T's property descriptors once in its constructor and re-resolves
 * the chosen descriptor whenever PropName changes. Compare reads both items' values through that
 * descriptor and hands them to CompareValues, which handles nulls, picks a comparison and applies
 * Direction.
 */
using BaseUtils;
using BaseUtils.Markets;
using System.ComponentModel;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    #region UIPositionComparer
    /// <summary>  /// An Equality comperer for the portfolio to get new view model under certain condition  /// </summary>
    internal class UIPositionComparer : EqualityComparer<IPortfolioPosition>
    {
        /// <summary>
        /// Two positions are equal only when the id, the symbol and every listed price, share,
        /// gain/loss and timestamp value match; legs are compared by count alone, so two different
        /// leg lists of the same size still count as equal.
        /// </summary>
        public override bool Equals(IPortfolioPosition? x, IPortfolioPosition? y)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x is null || y is null)
                return false;

            // Partial comparison - only checks dynamically changing properties  
            // The static properties which won't change won't be checked.
            return x.UniquePositionId == y.UniquePositionId &&
                x.Sym == y.Sym &&
                x.Ask == y.Ask &&
                x.Bid == y.Bid &&
                x.LastPrice == y.LastPrice &&
                x.GainLoss == y.GainLoss &&
                x.GainLossPct == y.GainLossPct &&
                x.DayChange == y.DayChange &&
                x.DayRealized == y.DayRealized &&
                x.Legs?.Count == y.Legs?.Count &&
                x.High == y.High &&
                x.Low == y.Low &&
                x.Shares == y.Shares &&
                x.SharesIn == y.SharesIn &&
                x.SharesOut == y.SharesOut &&
                x.DayUnrealized == y.DayUnrealized &&
                x.PrevClose == y.PrevClose &&
                x.PriceClose == y.PriceClose &&
                x.PriceOpen == y.PriceOpen &&
                x.LastTime == y.LastTime &&
                x.UpdatedDate == y.UpdatedDate ;
        }

        public override int GetHashCode(IPortfolioPosition obj) => obj.GetHashCode();
    }
    #endregion

    #region UILevel1Comparer
    public class UILevel1Comparer : EqualityComparer<Level1Data>
    {
        /// <summary>
        /// Every listed quote, size, change, volume and time value must match, plus the display
        /// symbol.
        /// </summary>
        public override bool Equals(Level1Data? x, Level1Data? y)
        {
            
            if (ReferenceEquals(x, y))
                return true;

            if (x is null || y is null)
                return false;

            return x.Ask == y.Ask &&
                x.Bid == y.Bid &&
                x.Last == y.Last &&
                x.AskSize == y.AskSize &&
                x.LastTime == y.LastTime &&
                x.BidAskUtcTime == y.BidAskUtcTime &&
                x.BidSize == y.BidSize &&
                x.DayAskChanged == y.DayAskChanged &&
                x.DayBidChanged == y.DayBidChanged &&
                x.DayPercentageChanged == y.DayPercentageChanged &&
                x.LastSize == y.LastSize &&
                x.LastCurrentUpdated == y.LastCurrentUpdated &&
                x.LastQuotesUpdated == y.LastQuotesUpdated &&
                x.SymbolForDisplay == y.SymbolForDisplay &&
                x.VWAP == y.VWAP &&
                x.Volume == y.Volume ;
        }
        public override int GetHashCode(Level1Data obj) => obj.GetHashCode();
    }
    #endregion UILevel1Comparer

    #region SortComparer
    internal class SortComparer<T> : IComparer<T>
    {
        private PropertyDescriptorCollection? PropDescColl;
        private PropertyDescriptor? PropDesc;

        private string? _propName;
        public string? PropName
        {
            get => _propName;
            set
            {
                // Setting the same name again is a no-op, so the descriptor lookup runs only on a
                // real change.
                if (_propName != value)
                {
                    _propName = value;
                    // The collection's indexer looks the property up by its exact name.
                    PropDesc = PropDescColl![_propName!];
                }
            }
        }

        /// <summary>
        /// Read on every Compare call, so changing it takes effect on the next sort without
        /// rebuilding the comparer.
        /// </summary>
        public ListSortDirection Direction;

        public SortComparer(string property, ListSortDirection direction)
        {
            // This must run before PropName is assigned below, because the PropName setter indexes
            // this collection.
            PropDescColl = TypeDescriptor.GetProperties(typeof(T));
            Direction = direction;
            PropName = property;
        }

        public virtual int Compare(T? x, T? y)
        {
            #region comparison logic
            if (ReferenceEquals(x, y)) return 0;
            if ((x == null) && (y == null)) return 0;
            if (x == null || y == null) return -1;

            // Both values come from the same descriptor, so they are boxed values of that one
            // property.
            var xValue = PropDesc!.GetValue(x);
            var yValue = PropDesc!.GetValue(y);
            return CompareValues(xValue, yValue, Direction);
            #endregion
        }

        private int CompareValues(object? xValue, object? yValue, ListSortDirection direction)
        {
            if (xValue == null && yValue == null) return 0;
            // Nulls go last when ascending: a null x against 7 returns 1, placing x after;
            // descending returns -1 and puts it first.
            if (xValue == null && yValue != null)
                return (direction == ListSortDirection.Ascending) ? 1 : -1;
            if (xValue != null && yValue == null)
                return (direction == ListSortDirection.Ascending) ? -1 : 1;

            int retValue = 0;

            // Prefers x's own CompareTo, then y's, and only for values that are neither comparable
            // nor Equal falls back to comparing their ToString() text; equal non-comparable values
            // leave 0.
            if (xValue is IComparable)
                retValue = ((IComparable)xValue).CompareTo(yValue);
            else if (yValue is IComparable)
                retValue = ((IComparable)yValue).CompareTo(xValue);
            else if (!xValue!.Equals(yValue))
                retValue = xValue.ToString()!.CompareTo(yValue!.ToString());

            // Descending negates the result: 5 against 3 gives a positive value ascending and a
            // negative one descending, so 5 sorts first.
            return (direction == ListSortDirection.Ascending) ? retValue : retValue * -1;
        }
    }
    #endregion SortComparer
}
