/*
 * Names the five fields of a chart bar, Open through Volume.
 */
namespace RalvoLio.Models.Charts
{
    public enum ChartUpdateField
    {
        Open,
        High,
        Low,
        Close,
        Volume
    }
}
