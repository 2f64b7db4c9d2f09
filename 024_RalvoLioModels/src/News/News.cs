using System.Collections.Generic;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.Models.News
{
    public enum NewsTypes
    {
        Headline,
        Story,
    }

    /// <summary>
    /// A news headline as the windows show it. UtcTime is in Unix seconds.
    /// </summary>
    public interface INewsHeadline : IClientEntity
    {
        long Id { get; }
        string Title { get; }
        string Link { get; }
        List<string> Symbols { get; }
        ulong UtcTime { get; }
        NewsTypes NewsType { get; }
    }

    /// <summary>
    /// A news item as the news service sends it, over REST and on its SignalR pipelines.
    /// </summary>
    public class News : INewsHeadline
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Link { get; set; }
        public List<string> Symbols { get; set; }
        public ulong UtcTime { get; set; }
        public NewsTypes NewsType { get; set; }
        public TimingEnum Timing { get; set; }
    }
}
