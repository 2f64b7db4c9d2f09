using System;
using System.Collections.Generic;
using System.Drawing;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;

namespace CybeVio.ChartControl
{
    public class ChartObjectEventArgs : EventArgs
    {
        public ChartObjectEventArgs(ChartObject obj)
        {
            Obj = obj;
        }

        public ChartObject Obj { get; }
    }

    public class ChartClickEventArgs : EventArgs
    {
        public ChartClickEventArgs(ChartPartHit hit)
        {
            Hit = hit;
        }

        public ChartPartHit Hit { get; }
    }

    public class ChartMultiObjectClickArgs : EventArgs
    {
        public ChartMultiObjectClickArgs(IReadOnlyList<ChartObject> objects)
        {
            Objects = objects;
        }

        public IReadOnlyList<ChartObject> Objects { get; }
    }

    /// <summary>
    /// One manipulation (drag, wheel, touch) from its start to its end: where it started, what it
    /// hit, and the axis ranges it started from.
    /// </summary>
    public class ChartManipulationData
    {
        public bool IsActive { get; set; }

        public DateTime StartDate { get; set; }

        public ChartPoint Point { get; set; }

        public ManipulationAllowedActions AllowedActions { get; set; }

        public ManipulationAllowedActions PerformedActions { get; set; }

        public ChartBand Band { get; set; }

        public bool IsPriceAxis { get; set; }

        public bool IsBottomPanel { get; set; }

        public bool IsChart { get; set; }

        public ChartManipulationDateData DateData { get; set; }

        public ChartPartHit Hit { get; set; } = new ChartPartHit(ChartPoint.Empty);

        public ChartManipulationTradeData TradeData { get; set; }

        public ChartRectangle? ZoomRectangle { get; set; }

        public Dictionary<ChartAxis, (double MinValue, double MaxValue)> AxisPriceBounds { get; set; } = new Dictionary<ChartAxis, (double MinValue, double MaxValue)>();

        public ChartDrawingObject DrawingObjectToMove { get; set; }

        /// <summary>
        /// A band split being dragged: the two bands' percents and the top and bottom y they share.
        /// </summary>
        public (double UpperPercent, double LowerPercent, int TopBandY, int BottomBandY) ResizeData { get; set; }
    }
}
