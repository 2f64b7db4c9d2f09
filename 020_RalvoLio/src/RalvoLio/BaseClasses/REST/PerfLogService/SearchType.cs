/*
 * Lists search modes numbered 0 through 6; BySearch is zero, so it is the default.
 */
namespace RalvoLio.BaseClasses.REST.PerfLogService
{
    public enum SearchType
    {
        BySearch = 0,
        ByCustomerId = 1,
        ByAccount = 2,
        ByOrderId = 3,
        ByTrackId = 4,
        ByException = 5,
        ByExceptionHost = 6,
    }
}
