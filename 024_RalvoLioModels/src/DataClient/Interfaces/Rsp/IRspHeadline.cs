using RalvoLio.Models.News;

namespace RalvoLio.Models.DataClient.Interfaces.Rsp
{
    /// <summary>
    /// A headline answered by the market-data protocol: one symbol, time in Unix seconds.
    /// </summary>
    public interface IRspHeadline : IClientEntity
    {
        long Id { get; }
        string Title { get; }
        string Link { get; }
        string Symbol { get; }
        ulong UtcTime { get; }
        NewsTypes NewsType { get; }
    }
}
