/*
 * Chart kinds: Intraday, which is zero and the default, or Daily.
 */
namespace RalvoLio.Models.Charts
{
    public enum ChartType
    {
        Intraday,
        Daily
    }
}
