/*
 * Locate view kinds, with None as the zero default.
 */
namespace caltaVan.UI.ShortLocate
{
    public enum LocateViewType
    {
        None,
        AcceptCancel,
        Cancel,
        Credit,
        Buy
    }
}
