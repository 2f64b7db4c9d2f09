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

        /// <summary>
        /// Readers follow the depth as a log: entries 0 up to LastInsertedDepth, DepthByIndex
        /// giving null for an empty slot; after ClearedObservable fires they start again from 0.
        /// </summary>
        long LastInsertedDepth { get; }
        ILevel2QuoteData DepthByIndex(long index);
        System.IObservable<System.Reactive.Unit> ClearedObservable();
        void SetAccessed();

        /// <summary>
        /// How many maker quotes came in since Count was last read; reading it starts the count
        /// again, so a reader that adds it up on each update counts every quote once.
        /// </summary>
        int Count { get; }
    }
}
