/*
 * Order detail statuses, declared in order from received to filled or canceled.
 */
namespace caltaVan.UI.OrdersPositions.Entities
{
    public enum OrderDetailsStatusEnum
    {
        Received,
        Placed,
        Confirmed,
        Filled,
        Canceled
    }
}
