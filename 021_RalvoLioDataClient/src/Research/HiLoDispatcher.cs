/*
 * Requests go out through an optional subscription client, and values pushed in are relayed to
 * subscribers through one shared Subject.
 */
using System.Reactive.Subjects;

namespace RalvoLio.DataClient.Research;

public class HiLoDispatcher:IHiLoDispatcher
{
    public Models.DataClient.Interfaces.ISubscriptionClient? StandardQuotes { get; set; }
    private readonly Subject<Subscriptions.ResearchOrAlarm> _researchSubject = new Subject<Subscriptions.ResearchOrAlarm>();
    
    public IObservable<Subscriptions.ResearchOrAlarm> ResearchDataStream => _researchSubject;
    public void SendResearchRequest(string exchange, bool add)
    {
        // If no client is set, the request is dropped without error.
        StandardQuotes?.RequestResearch(exchange, add);
    }

    public void PushResearchOrAlarm(Subscriptions.ResearchOrAlarm value)
    {
        // A Subject hands values only to current subscribers, so values pushed before anyone
        // subscribes are not replayed.
        _researchSubject.OnNext(value);
    }
}
