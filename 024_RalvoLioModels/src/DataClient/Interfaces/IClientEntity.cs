using RalvoLio.Models.DataClient.Enums;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// Anything the data client hands to the windows; Timing tells where in a snapshot or update
    /// stream the item came.
    /// </summary>
    public interface IClientEntity
    {
        TimingEnum Timing { get; set; }
    }
}
