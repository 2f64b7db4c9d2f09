using System;
using BaseUtils.MultiLeg;

namespace BaseUtils.Positions
{
    /// <summary>
    /// A position as one leg of a virtual (multi-leg) position: its virtual id, the day's figures
    /// and the multi-leg definition it belongs to.
    /// </summary>
    public interface IPositionNormalized : IPosition
    {
        string VirtualId { get; set; }
        DateTime CreatedDateDay { get; set; }
        DateTime UpdatedDateDay { get; set; }
        decimal PriceAvgDay { get; set; }
        decimal PriceCloseDay { get; set; }
        decimal PriceOpenDay { get; set; }
        decimal RealizedDay { get; set; }
        decimal SharesDay { get; set; }
        decimal SharesInDay { get; set; }
        decimal SharesOutDay { get; set; }

        /// <summary>
        /// True when the position was made from a plain position that had no daily or leg data.
        /// </summary>
        bool FromIPosition { get; }

        long MlegID { get; set; }
        int LegIndex { get; set; }
        MlegDefinitionOSI MlegDefinition { get; set; }
    }
}
