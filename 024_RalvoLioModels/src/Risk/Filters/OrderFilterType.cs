/*
 * Order filter choices, all, live, filled or stuck, numbered 0 to 3.
 */
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Filters
{
    public enum OrderFilterType : int
    {
        All = 0,
        Live = 1,
        Filled = 2,
        Stuck = 3,
    }
}
