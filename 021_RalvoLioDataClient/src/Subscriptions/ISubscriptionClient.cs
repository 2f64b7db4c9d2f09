/*
 * Declares what a market-data client offers: login from a connection config, level 1 and level 2
 * symbol subscriptions, chart-bar loading, and account, top-list, research, short-quote and locate
 * requests. Read-only properties report connection and login state, and CurrentTime can be both
 * read and set.
 */
using BaseUtils.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalvoLio.DataClient.Interfaces;
using Sessions;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface ISubscriptionClient
    {
        void Login(IConnectionConfig config);
        void SubscribeSymbolLevel1(string symbol);
        void SubscribeSymbolLevel2(string symbol);
        void UnsubscribeSymbolLevel1(string symbol);
        void UnsubscribeSymbolLevel2(string symbol);
        void Disconnect();
        /// <summary>
        /// Asynchronous: the returned task completes with the bars, and barsToLoad sets how many
        /// bars of chartPeriod are wanted.
        /// </summary>
        Task<List<IChartBar>> LoadChartBars(string symbol, Period chartPeriod, int barsToLoad);
        bool Connected { get; }
        /// <summary>True from the start of a connection attempt until it is lost.</summary>
        bool ConnectingOrConnected { get; }
        bool UserLoggedIn { get; }
        DateTime UtcConnectTime { get; }
        /// <summary>Whether the client may (re)connect; a lost connection is retried while set.</summary>
        void SetShouldConnect(bool ready);
        void RequestChangeAccount(string account);
        void RequestTopList(RalvoLio.Models.DataClient.Enums.ExchangeEnum exchange, RalvoLio.Models.DataClient.Enums.TopListEnum topList, int count);
        void RequestResearch(string exchange, bool add);
        bool ShortQuoteRequest(string symbol, bool isBackOffice);
        void SendUpdDoNotThrottleTrades(string symbol, bool doNotThrottleTrades);
        bool RequestShortLocate(RalvoLio.DataClient.Locator.ShortLocateProxy proxy);
        void UpdateClientSubscriptionParam(MktDataProtocol.ClientSubscriptionParamType paramType, string symbol, ulong value, string text);
        DateTime CurrentTime { get; set; }
        /// <summary>
        /// Maps a numeric exchange id to its string form.
        /// </summary>
        string GetExchange(uint exchId);
        void DoRiskServerBranchesReceived();
    }
}
