/*
 * Conditional order states; only NONE (0) and STATUS_FILLED (2) are defined.
 */
namespace RalvoLio.DataClient.Types
{
    public enum enumConditionalOrders
    {
        NONE = 0,
        STATUS_FILLED = 2,
    };
}
