/*
 * Kind of data attached to an update; None is the zero default.
 */
namespace caltaVan.UI.ShortLocate
{
    public enum UpdateDataType
    {
        None,
        LastPrice
    }
}
