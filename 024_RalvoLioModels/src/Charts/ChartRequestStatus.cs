/*
 * Outcome of a chart request; Success is zero and the default.
 */
namespace RalvoLio.Models.Charts
{
    public enum ChartRequestStatus
    {
        Success,
        Error,
        Unauthorized
    }
}
