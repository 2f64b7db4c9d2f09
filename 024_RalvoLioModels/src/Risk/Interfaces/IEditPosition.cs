namespace RalvoLio.Models.Risk.Interfaces
{
    /// <summary>
    /// A manager's edit of a position sent to the risk server (EditPosition); no caller reads it
    /// through this interface yet.
    /// </summary>
    public interface IEditPosition
    {
    }
}
