using BaseUtils.Interfaces;
using BaseUtils.Markets;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// A level 2 update holds an array of quote entries.
    /// </summary>
    public interface ILevel2Data : ISubscriptionData
    {
        ILevel2QuoteData[] QuoteData { get; }
    }
}
