/*
 * Tells how an order was entered; NewOrderSingleInfo defaults to Regular.
 */
namespace caltaVan.Entities
{
    public enum OrderMethod
    { 
        Regular,
        Hotkey
    }
}
