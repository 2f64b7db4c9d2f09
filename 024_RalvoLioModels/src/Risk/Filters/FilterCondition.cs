/*
 * Two filter comparisons, both inclusive at the boundary, stored as 0 and 1.
 */
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Filters
{
    public enum FilterCondition : int
    {
        SmallerThanOrEqual = 0,
        GreaterThanOrEqual = 1,
    }
}
