/*
 * Enumerates two size modes for bar charts: Automatic and Manual.
 */
namespace CybeVio
{
    public enum BarChartSizeMode
    {
        Automatic,
        Manual,
    }
}
