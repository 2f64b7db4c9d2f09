/*
 * Contract for the object that runs the market data connection. It extends IProtocolEvents and
 * reports the last login result, connection state, queued and available bytes, buffer use and
 * estimated data delay. Incoming symbols, bar updates, halts, supplemental fields and clock times
 * reach it through its Add and Process methods. Connect, reconnect, loss, failure and forced
 * logout each have their own handler.
 */
using RalvoLio.Models.DataClient.Interfaces;
using MktDataProtocol;
using RalvoLio.Models.Login;
using BaseUtils.Markets;
using System;
using System.Threading.Tasks;

namespace RalvoLio.Models.DataClient
{
    public interface ISubscriptionManager : IProtocolEvents
    {
        (LoginStatus loginStatus, string reLogID) LastKnownLoginResult { get; }
        bool IsUserImpersonated { get; set; }
        uint QueuedBytes { get; }
        int AvailableBytes { get; set; }
        double BufferPct { get; } // Percentage of buffer currently has after Network Monitor updates it
        DateTime ReferenceTime { get; }
        /// <summary>
        /// For use with S&R Management window only (take the older timestamp).
        /// </summary>
        TimeSpan EstimatedDataDelay { get; }
        TimeSpan EstimatedDataDelay2 { get; }
        bool IsBackOffice { get; }
        bool UseLegacyForOrders { get; set; }

        IFeatureFlagProvider FeatureFlagProvider { get; }

        bool Connected { get; }
        void AddSymbol(ISymbol symbolData);
        void ProcessSubscribedBarUpdate(ISubscribedBarUpdate subscribedBarUpdate);
        void ProcessSymbolHalt(ISymbolHalt symbolHalt);
        /// <summary>
        /// The numeric and string handlers have the same shape: a dimension type and key, the
        /// symbol by name and by code, and an array of fields.
        /// </summary>
        void ProcessSupplementalNumericFields(SupplementalFieldDimensionType dimensionType, uint dimensionKey,
            string Symbol, uint SymbolCode, SupplementalNumericFld[] fld);
        void ProcessSupplementalStringFields(SupplementalFieldDimensionType dimensionType, uint dimensionKey,
            string Symbol, uint SymbolCode, SupplementalStringFld[] fld);
        void ProcessClockTimes(DateTime feedTime, DateTime nanexTimeUTC, DateTime proxyTimeUTC,
            DateTime dataServerTimeUTC, int feed, int mode, int port);
        /// <summary>
        /// OnConnected and OnReconnected return Task, so callers can await them, while the handlers
        /// for loss, failure and forced logout are synchronous.
        /// </summary>
        Task OnConnected();
        Task OnReconnected();
        void RaiseOnLostConnection();
        void OnFailedConnection();
        void ResetServerTimeAndBufferPct();
        /// <summary>
        /// Server time, queued bytes and buffer percent come in together in one call.
        /// </summary>
        void SetServerTimeAndBufferPct(DateTime serverTime, uint queuedBytes, double bufferPct);
        void UpdateConnectionStatus(string message);
        void UpdateUseLegacy();
        void SendSystemMessage(string message);
        void SendSystemMessage(ISystemMessage message);
        void RaiseOnForcedLogout();
    }
}
