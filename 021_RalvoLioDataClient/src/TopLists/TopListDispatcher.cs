/*
 * Bridges top list traffic: SendTopListRequest forwards an exchange, a list type and a count
 * (default 10) to the StandardQuotes client and does nothing while that client is unset, and
 * DispatchTopListMessage re-raises incoming lists as OnTopListMessage events. Connected mirrors
 * the subscription manager's state.
 */
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.TopLists;

public class TopListDispatcher : ITopListDispatcher
{
    private ISubscriptionManager _manager;
    public TopListDispatcher(ISubscriptionManager manager)
    {
        _manager = manager;
    }

    public ISubscriptionClient? StandardQuotes { get; set; }
    public bool Connected => _manager.Connected;

    public void DispatchTopListMessage(ITopList message)
    {
        OnTopListMessage?.Invoke(this, message);
    }
    public event EventHandler<ITopList>? OnTopListMessage;

    public void SendTopListRequest(ExchangeEnum exchange, TopListEnum topList, int count = 10)
    {
        StandardQuotes?.RequestTopList(exchange, topList, count);
    }
}
