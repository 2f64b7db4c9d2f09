/*
 * Top list kinds held in one byte, with MostActive as zero and the others numbered one to four.
 */
namespace RalvoLio.Models.DataClient.Enums
{
    public enum TopListEnum : byte
    {
        MostActive = 0,
        PercentChangeUp,
        PercentChangeDown,
        NetChangeUp,
        NetChangeDown
    }
}
