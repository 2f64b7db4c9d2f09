namespace RalvoLio.Models.Watchlist
{
    /// <summary>
    /// A watch list of the account as the watch list service returns it; no caller reads a field
    /// of it yet.
    /// </summary>
    public class Watchlist
    {
    }

    /// <summary>
    /// Body of a request that sets the symbols of a watch list; no caller fills a field yet.
    /// </summary>
    public class SetSymbolModel
    {
    }

    /// <summary>
    /// Body of a request that adds a symbol to or removes it from a watch list; no caller fills a
    /// field yet.
    /// </summary>
    public class AddOrRemoveSymbol
    {
    }
}
