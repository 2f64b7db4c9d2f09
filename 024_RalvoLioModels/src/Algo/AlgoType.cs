/*
 * Algorithm kinds for algo orders; None is zero, and the others carry display Descriptions.
 */
using System.ComponentModel;

namespace RalvoLio.Models.Algo
{
    public enum AlgoType
    {
        None = 0,
        [Description(("VWAP"))]
        VWAP = 1,
        [Description(("TWAP"))]
        TWAP = 2,
        [Description(("% VOL"))]
        POV = 3
    }
}
