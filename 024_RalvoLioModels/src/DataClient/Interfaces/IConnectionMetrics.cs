namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// The measures of the quotes connection handed to the connection-info panel with each update;
    /// no caller reads a member through this interface yet.
    /// </summary>
    public interface IConnectionMetrics
    {
    }
}
