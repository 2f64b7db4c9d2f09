/*
 * Top-list contract: send requests per exchange and list type (count defaults to 10), report
 * connection state, and dispatch ITopList messages through an event.
 */
using System;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Enums;

namespace RalvoLio.DataClient.TopLists
{
    public interface ITopListDispatcher
    {
        event EventHandler<ITopList> OnTopListMessage;

        bool Connected { get; }

        void DispatchTopListMessage(ITopList message);
        void SendTopListRequest(ExchangeEnum exchange, TopListEnum topList, int count = 10);
    }
}
