namespace RalvoLio.Models.Symbology
{
    /// <summary>
    /// An entry of the user's recent symbol searches as the symbology service returns it; no
    /// caller reads a field of it yet.
    /// </summary>
    public class RecentSearch
    {
    }
}
