/*
 * Action a short-locate message carries; Unknown is the zero default.
 */
namespace caltaVan.UI.ShortLocate
{
    public enum ShortLocateMessageActionType
    {
        Unknown,
        SelectAll,
        Insert,
        Update,
        Delete
    }
}
