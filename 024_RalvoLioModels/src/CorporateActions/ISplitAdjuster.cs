/*
 * Contract for adjusting one symbol's chart bars for splits; the method returns nothing.
 */
using BaseUtils.Interfaces;
using System.Collections.Generic;

namespace RalvoLio.Models.CorporateActions
{
    public interface ISplitAdjuster
    {
        void PerformSplitAdjustmentOnBars(string symbol, IReadOnlyCollection<IChartBar> chartBars);
    }
}
