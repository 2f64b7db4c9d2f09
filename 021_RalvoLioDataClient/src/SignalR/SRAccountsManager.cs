/*
 * Connects account-related SignalR hub messages to local handlers. These cover execution reports,
 * buying power, positions, virtual positions, locates, portfolio drops and refresh notifications.
 * Each handler logs the message and, for some types, passes it to the subscription manager first.
 * It then hands the message to the account API data service through Dispatch. Each handler catches
 * and logs its own exceptions, so a failing message does not escape the hub callback. After a
 * reconnect, the account from the subscription manager is sent back to the hub with
 * ChangeSubscribedAccount.
 */
using System;

using BaseUtils;
using BaseUtils.Positions;

using Microsoft.AspNetCore.SignalR.Client;

using RalvoLio.DataClient.DataServices;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Types;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Accounts.Types;
using RalvoLio.Models.DataClient.Types;

namespace RalvoLio.DataClient.SignalR
{
    using Logging = BaseUtils.Logging;

    /// <summary>
    /// SRAccountsManager receives trade account updates through a SignalR hub
    /// </summary>
    public class SRAccountsManager : SRManagerBase
    {
        /// <summary>
        /// Supplies the last used account name when a refresh notification asks for the account to
        /// be requested again.
        /// </summary>
        private readonly PortfolioManager _portfolioManager;
        /// <summary>
        /// Receives a copy of every handled hub message, after any subscription manager processing.
        /// </summary>
        private readonly IAccountApiDataService _accountApiDataService;

        /// <summary>
        /// Server timeout and keep-alive interval come from config, defaulting to 10 and 5 seconds,
        /// and are passed to the base class.
        /// </summary>
        public SRAccountsManager(RalvoLio.DataClient.Subscriptions.SubscriptionManager subscriptionManager, PortfolioManager portfolioManager, string url, bool traceLogging = false)
            : base(subscriptionManager, url, traceLogging, TimeSpan.FromSeconds(ConfigUtils.GetConfigInteger("SignalRServerTimeoutSeconds", 10)), TimeSpan.FromSeconds(ConfigUtils.GetConfigInteger("SignalRKeepAliveIntervalSeconds", 5)))
        {
            _portfolioManager = portfolioManager ?? throw new ArgumentNullException(nameof(portfolioManager));
            // The data service is resolved once, from the global services provider, when the
            // object is built.
            _accountApiDataService = ServicesProvider.Services.Service<IAccountApiDataService>();
        }

        /// <summary>
        /// Registers one handler per hub method name. The outer try only guards the registration
        /// itself; message failures are handled inside each handler.
        /// </summary>
        protected override void InitializeCallbacks(Microsoft.AspNetCore.SignalR.Client.HubConnection hubConnection)
        {
            Logging.LogInfo("Info", ValueForLogging, "InitializeCallbacks", true);
            try
            {
                // Execution reports skip the subscription manager and go straight to the data
                // service.
                hubConnection.On("ReceiveExecutionReport", (Action<ExecutionReportDto>)((report) =>
                {
                    try
                    {
                        // LegIndex is logged only for leg orders; other orders show -1.
                        Logging.LogInfo("Info", ValueForLogging, $"on:ReceiveExecutionReport {report.Account}: {report.Symbol} {report.TradedSymbol} {report.UserOrderId} {report.ExecType} {report.MlegID}({(report.IsLegOrder ? report.LegIndex : -1)})  Qty: {report.OrderQty} LastQty: {report.LastQty} Lvs: {report.LeavesQty} Cum: {report.CumQty} Lmt Price: {report.OrderPrice}", true);
                        _accountApiDataService.Dispatch(report);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }));
                hubConnection.On("ReceiveBuyingPowerUpdate", (Action<BuyingPowerUpdate>)((update) =>
                {
                    try
                    {
                        Logging.LogInfo("Info", ValueForLogging, $"on:ReceiveBuyingPowerUpdate account:{update.Account}, bp:{update.BpMargin}, equity:{update.BpEquity}, optionCash: {update.OptionCashTotalBalance}, totalCommission: {update.TotalCommissions}, totalLocateCosts: {update.TotalLocateCosts}", true);
                        // The subscription manager processes buying power before the data service
                        // sees it, using NoSequence because hub updates carry no item sequence.
                        SubscriptionManager.ProcessBuyingPowerUpdate(update, ItemSequence.NoSequence);
                        _accountApiDataService.Dispatch(update);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }));
                hubConnection.On("ReceivePositionUpdate", (Action<Position>)((update) =>
                {
                    try
                    {
                        Logging.LogInfo("Info", ValueForLogging, $"on:ReceivePositionUpdate {update.Symbol} {update.TradedSymbol} {update.Account} {update.Shares} {update.Side} 0 {update.DBPositionId}", true);
                        // The dates are converted in place before both dispatches, so the
                        // subscription manager and the data service both receive the converted
                        // values.
                        update.CreatedDate = TimeConstants.ConvertToESTByOS(update.CreatedDate);
                        update.UpdatedDate = TimeConstants.ConvertToESTByOS(update.UpdatedDate);
                        SubscriptionManager.DispatchPosition(update);
                        _accountApiDataService.Dispatch(update);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }));
                hubConnection.On("ReceiveVirtualPositionUpdate", (Action<PositionNormalized>)((update) =>
                {
                    try
                    {
                        // When virtual positions are off, the update is dropped without logging or
                        // dispatching.
                        if (SubscriptionManager.UseVirtualPositions)
                        {
                            Logging.LogInfo("Info", ValueForLogging, $"on:ReceiveVirtualPositionUpdate {update.VirtualId} {update.Symbol} {update.TradedSymbol} {update.Account} {update.Shares} {update.Side} {update.MlegID} {update.LegIndex} {update.DBPositionId}", true);
                            update.CreatedDate = TimeConstants.ConvertToESTByOS(update.CreatedDate);
                            update.UpdatedDate = TimeConstants.ConvertToESTByOS(update.UpdatedDate);
                            // RunSync blocks this callback until the single-item dispatch
                            // finishes, so the data service is only called after the subscription
                            // manager is updated.
                            _ = AsyncHelper.RunSync(SubscriptionManager.DispatchVirtualPositions([update], false));
                            // The explicit IPositionNormalized type argument selects that Dispatch
                            // overload instead of the concrete type.
                            _accountApiDataService.Dispatch<IPositionNormalized>(update);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }));
                hubConnection.On("DropVirtualPortfolio", (Action<string>)((account) =>
                {
                    try
                    {
                        Logging.LogInfo("Info", ValueForLogging, "on:DropVirtualPortfolio on account " + account, true);
                        // A drop goes through the same virtual-position path as a synthetic
                        // position for the account, with VirtualId "~drop~" and MlegID 0.
                        _ = AsyncHelper.RunSync(SubscriptionManager.DispatchVirtualPositions([new PositionNormalized() { VirtualId = "~drop~", Account = account, MlegID = 0 }], false));
                        // The data service receives only the account name string.
                        _accountApiDataService.Dispatch(account);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }));
                hubConnection.On("ReceiveLocateUpdate", (Action<LocatesShortList>)((update) =>
                {
                    try
                    {
                        // Locate updates are handled only when the legacy locate path is off;
                        // otherwise they are ignored.
                        if (!SubscriptionManager.UseLegacyForLocates)
                        {
                            Logging.LogInfo("Info", ValueForLogging, $"on:ReceiveLocateUpdate Account:{update.Account}, Symbol:{update.Symbol}, QuoteId:{update.QuoteReqID}, Type:{update.LocateType}, Status:{update.LocateStatus}, Shares:{update.Shares}, LocateShares:{update.LocateShares}", true);
                            SubscriptionManager.LocateDispatcher.DispatchLocate(update);
                            _accountApiDataService.Dispatch(update);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }));
                hubConnection.On("ReceiveLocateAvailabilityUpdate", (Action<LocatesAvailabilityDTO>)((update) =>
                {
                    try
                    {
                        // Availability updates follow the same legacy switch as locate updates
                        // above.
                        if (!SubscriptionManager.UseLegacyForLocates)
                        {
                            Logging.LogInfo("Info", ValueForLogging, $"on:ReceiveLocateAvailabilityUpdate Account:{update.Account}, Symbol:{update.Symbol}, Type:{update.Type} Available:{update.Available}, Unavailable:{update.Unavailable}, Credited:{update.Sold}, ToBeSold:{update.ToBeSold}, SymbolAvail: {update.TotalSymbolAvailable}, SymbolUnavail: {update.TotalSymbolUnavail}", true);
                            SubscriptionManager.LocateDispatcher.DispatchLocateAvailability(update);
                            _accountApiDataService.Dispatch(update);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }));
                // The handler is async and awaits the account request, so the
                // "RefreshNotification" string is dispatched only after that request completes
                // without an exception.
                hubConnection.On("RefreshNotification", async () =>
                {
                    try
                    {
                        Logging.LogInfo("Info", ValueForLogging, "on:RefreshNotification", true);
                        await SubscriptionManager.RequestChangeAccount(_portfolioManager?.LastUsedAccountName);
                        _accountApiDataService.Dispatch("RefreshNotification");
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                });

                // Runs after SignalR restores the connection, which with ReconnectPolicy can
                // happen only while the subscription manager still reports itself connected.
                hubConnection.Reconnected += async (string? connectionId) =>
                {
                    try
                    {
                        Logging.LogInfo("Info", ValueForLogging, $"on:Reconnected SignalR", true);
                        string? account = await SubscriptionManager.GetAccounts();
                        // With no account, or an empty one, nothing is sent to the hub.
                        if (!string.IsNullOrEmpty(account))
                        {
                            // FireWhenConnected sends the subscription change with zero delay,
                            // tagging the call with this method's name.
                            FireWhenConnected((c) => c.SendAsync("ChangeSubscribedAccount", account), TimeSpan.Zero, nameof(InitializeCallbacks));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                };
            }
            catch (Exception ex)
            {
                // Catches failures while registering handlers, not failures that happen later
                // while messages are handled.
                Logging.LogException(ex);
            }
        }
    }
}
