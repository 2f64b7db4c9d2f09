/*
 * Direction of a page request, previous or next, stored as 0 and 1.
 */
using RalvoLio.Models.Risk.Filters;

namespace RalvoLio.Models.Risk.Filters
{
    public enum RequestedPageType : int
    {
        PreviousPage = 0,
        NextPage = 1
    }
}
