using BaseUtils.Markets;
using System.Net;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.MarketData;

namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Provides methods to subscribe to ILevel1Data of symbols.
    /// </summary>
	public interface IMarketDataProvider
    {
        /// <summary>
        /// Raised with the symbol record whose data changed; subscribers receive the shared
        /// instance from GetSymbolData rather than a separate snapshot.
        /// </summary>
        event EventHandler<Types.Symbol> SymbolUpdated;

        /// <summary>
        /// Switches the subscription message format, so changing it while subscriptions are live
        /// can leave existing ones registered under the other format.
        /// </summary>
        [Obsolete("For internal usage only. Can be gone at any moment.")]
        bool UseV3Subscriptions { get; set; }

        /// <summary>Level1 subscription counts</summary>
        int Level1Subs { get; }
        /// <summary>Level2 subscription count</summary>
        int Level2Subs { get; }

        /// <summary>Permanent subscription client</summary>
        ISubscriptionClient? StandardQuotes { get; set; }

        /// <summary>All Level1Data by code</summary>
        Dictionary<uint, Level1Data> AllLevel1DataByCode { get; }

        /// <summary>
        /// DataStream of all L1Data coming from server
        /// </summary>
        IObservable<ILevel1DataEx> L1DataStream { get; }
        /// <summary>
        /// DataStream of all L2Data coming from the server
        /// </summary>
        IObservable<Level2Data> L2DataStream { get; }

        /// <summary>internal countdown for level1 subs</summary>
        [Obsolete("For internal usage only. Can be gone at any moment.")]
        Dictionary<string, int> Level1Subscriptions { get; }
        #region Time Sales

        /// <summary>
        /// Each emission carries a batch of trades rather than a single print, so consumers must
        /// handle lists of any length, including one.
        /// </summary>
        IObservable<IList<ITimeSaleData>> GetTimeSalesObservable(string symbol);
        #endregion
        #region Level1

        /// <summary>
        /// Get an IObservable which will give values each time a new Level 1 data is received for the specified security.
        /// </summary>
        /// <param name="symbol">Symbol that data is wanted for / from</param>
        /// <returns>IObservable stream</returns>
        IObservable<ILevel1DataEx> GetLevel1Observable(string symbol);

        /// <summary>
        /// Sends a request to server for symbol level1 data that subscribes to updates.
        /// Subscription will not be added if add is false.
        /// </summary>
        /// <param name="symbol">Symbol to request data for.</param>
        /// <param name="add">Whether to actually add the subscription or not</param>
        /// <returns>A Level1Data instance for the specified symbol.</returns>
        ILevel1DataEx? GetLevel1Data(string symbol, bool add = true);

        /// <summary>
        /// Gets a Level1Data symbol data from internal cache. No request is executed.
        /// </summary>
        /// <param name="code">Sec Desig that you want Level1 Data for.</param>
        /// <returns>A Level1Data instance for the specified Level1Data</returns>
        ILevel1DataEx? GetLevel1Data(uint code);

        /// <summary>
        /// DataStream of all short indicator data coming from server
        /// </summary>
        IObservable<IShortIndicator> ShortIndicatorDataStream { get; }

        /// <summary>
        /// Gets the options expration and strikes for the given root
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        Task<(AllOptionExpAndStrikes? lookup, HttpStatusCode statusCode)> GetOptions(string root);

        /// <summary>
        /// Adds subscription to a specific symbol for level1 market data
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="doRefcount">Whether to store this with refcounting or calculated by total quote count in dive</param>
        void SubscribeSymbolLevel1(string symbol, bool doRefcount = true);
        /// <summary>
        /// Unsubscribes from level 1 quotes for a specific symbol.
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="doRefcount">Whether this was subscribed with refcounting or calculated by total quote count in dive</param>
        void UnsubscribeSymbolLevel1(string symbol, bool doRefcount = true);
        /// <summary>
        /// Updates data object with fields from message.
        /// </summary>
        /// <param name="data">Quote data</param>
        void PushL1Data(Level1Data data);

        /// <summary>
        /// Updates data object with fields from message.
        /// </summary>
        /// <param name="shortIndicator">Short Indicator data</param>
        void PushShortIndicator(IShortIndicator shortIndicator);
        #endregion
        #region Level2

        /// <summary>
        /// Get an IObservable which will give values each time a new Level 2 data is received for the specified security.
        /// </summary>
        /// <param name="symbol">Symbol that data is wanted for / from</param>
        /// <returns>IObservable stream</returns>
        IObservable<ILevel2Data> GetLevel2Observable(string symbol);

        /// <summary>
        /// Updates data object with new snapshot from server.
        /// </summary>
        /// <param name="data">Quote data</param>
        void PushL2Data(Level2Data data);

        #endregion

        #region Level1 and Level2 Market Data

        /// <summary>
        /// Cleans up any stale data after a disconnect
        /// </summary>
        /// <param name="lastKnownUtcNow"></param>
        void CleanupData(DateTime lastKnownUtcNow);
        #endregion

        #region Level2 Data

        /// <summary>
        /// Gets a Level2Data symbol data. No request is executed.
        /// </summary>
        /// <param name="symbol">Symbol that you want Level2 Data for.</param>
        /// <param name="add">If true, adds symbol.</param>
        /// <returns>A Level2Data instance for the specified symbol.</returns>
        ILevel2Data? GetLevel2Data(string symbol, bool add = true);

        #endregion
        /// <summary>
        /// Unlike GetLevel1Data this returns a non-nullable record, so callers need not null-check
        /// the result.
        /// </summary>
        Types.Symbol GetSymbolData(string symbol);

        /// <summary>
        /// Feeds a trade into the matching symbol's time and sales stream; it is the push
        /// counterpart of GetTimeSalesObservable.
        /// </summary>
        void AddTimeSaleDataToSubscription(ITimeSaleData data);
    }
}
