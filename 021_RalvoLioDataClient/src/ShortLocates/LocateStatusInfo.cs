using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.ShortLocates
{
    /// <summary>
    /// The action state of one locate row: what the row's action shows, and the share count it
    /// acts on (at least one round lot).
    /// </summary>
    public class LocateStatusInfo
    {
        public LocateStatusInfo(LocateViewType viewType)
        {
            ViewType = viewType;
        }

        public int Value { get; set; } = 100;

        public LocateViewType ViewType { get; set; }
    }
}
