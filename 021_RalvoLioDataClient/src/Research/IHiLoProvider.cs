/*
 * Disposable contract: start or stop it, send exchange requests, and observe ResearchOrAlarm
 * items.
 */
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.Research
{
    public interface IHiLoProvider : IDisposable
    {
        void StartStop(bool start);
        void SendResearchRequest(string[] exchanges, bool add);
        IObservable<ResearchOrAlarm> HiLoTickerObservable { get; }
    }
}
