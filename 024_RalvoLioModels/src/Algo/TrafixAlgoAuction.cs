/*
 * Auction settings numbered one to five, so a zero default matches no name.
 */
namespace RalvoLio.Models.Algo
{
    public enum TrafixAlgoAuction
    {
        Default = 1,
        Both = 2,
        OpenOnly = 3,
        CloseOnly = 4,
        ExcludeAll = 5
    }
}
