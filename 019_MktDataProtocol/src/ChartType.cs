/*
 * Names two chart kinds, intraday and daily, visible only inside this assembly.
 */
namespace MktDataProtocol
{
    internal enum ChartType
    {
        tINTRADAY,
        tDAILY
    }
}
