/*
 * Marks the position of a page: first, any other, or last.
 */
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Filters
{
    public enum CurrentPage : int
    {
        FirstPage = 0,
        Page = 1,
        LastPage = 2
    }
}
