namespace RalvoLio.Models.SymbolStats
{
    /// <summary>
    /// Statistics of one symbol over an interval as the symbol stats service returns them; they are
    /// passed on to the windows, and no caller reads a field yet.
    /// </summary>
    public class SymbolStats
    {
    }
}
