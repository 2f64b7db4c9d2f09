/*
 * Callback for a collection change, taking an inserted flag, the item and its index.
 */
namespace RalvoLio.Models.Collections
{
    public delegate void ItemHandlerDelegate<T>(bool inserted, T item, int index);
}
