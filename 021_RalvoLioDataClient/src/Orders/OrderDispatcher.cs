/*
 * Receives execution reports from the account data service and turns them into orders sent back
 * through the same service. The constructor subscribes to the report stream, and Dispose ends the
 * subscription. Incoming reports are kept only for the current account and are skipped for FX
 * crosses. Their times are converted to Eastern time. Callers can register an order id with
 * QueueReportsFor before its confirmation arrives. Reports for that id are then held until
 * DequeueReportsFor replays them in arrival order. All access to the pending-report map is
 * serialized by locking the map itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using RalvoLio.DataClient.DataServices;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Enums;

namespace RalvoLio.DataClient.Orders;

using Logging = BaseUtils.Logging;

public class OrderDispatcher : IDisposable, IOrderDispatcher
{
    private readonly IAccountApiDataService _accountApiDataService;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly SubscriptionManager _subscriptionManager;
    /// <summary>
    /// Keyed by UserOrderId. A key that is present means reports for that id are being held.
    /// </summary>
    private readonly Dictionary<string, Queue<ExecutionReportDto>> _newOrderConfirmationQueue = new();
    private readonly SingleAssignmentDisposable _reportSubscription = new SingleAssignmentDisposable();


    public OrderDispatcher(IAccountApiDataService accountApiDataService, IPortfolioAccountProvider portfolioAccountProvider, SubscriptionManager subscriptionManager)
    {
        _accountApiDataService = accountApiDataService;
        _portfolioAccountProvider = portfolioAccountProvider;
        _subscriptionManager = subscriptionManager;

        _reportSubscription.Disposable = _accountApiDataService.MessageStreamFor<ExecutionReportDto>().Subscribe(OnReport);
    }

    public void QueueReportsFor(string orderId)
    {
        lock (_newOrderConfirmationQueue)
        {
            // If the id is already registered, the existing queue and its held reports are kept.
            _newOrderConfirmationQueue.TryAdd(orderId, new Queue<ExecutionReportDto>());
        }
    }
    
    public void DequeueReportsFor(string orderId)
    {
        // The lock stays held during replay, so a new report for the same id waits and is not
        // dispatched ahead of the held ones.
        lock (_newOrderConfirmationQueue)
        {
            var reports = _newOrderConfirmationQueue.ValueOf(orderId);
            if (reports == null) return;

            foreach (var report in reports)
            {
                Dispatch(report);
            }
            
            // After removal, later reports for this id are dispatched straight away.
            _newOrderConfirmationQueue.Remove(orderId);
        }
    }

    public void Dispose()
    {
        _reportSubscription.Dispose();
    }

    public void Dispatch(Order order)
    {
        ArgumentNullException.ThrowIfNull(order);
        
        _accountApiDataService.Dispatch(order);
    }

    /// <summary>
    /// Historic reports are still turned into orders but raise no notification or sound.
    /// </summary>
    private void Dispatch(ExecutionReportDto report)
    {
        Logging.LogInfo("Info", "OrderDispatcher", $"Dispatching report {report.Symbol} {report.TradedSymbol} {report.UserOrderId} {report.OrderQty} {report.LastQty} {report.ExecType}");
        
        if (!report.IsHistoric)
            GenerateNotification(report);

        Dispatch(new Order(report));
    }

    private void OnReport(ExecutionReportDto report)
    {
        // Reports for other accounts or for FX crosses are dropped without being converted or
        // queued.
        if (!_portfolioAccountProvider.IsForCurrentAccount(report) || report.SecurityType == SecurityType.FxCross)
            return;

        // Conversion happens before queueing, so held reports are already in Eastern time when
        // they are replayed.
        report.StartTime   = report.StartTime.ToEasternTime();
        report.LastUpdated = report.LastUpdated.ToEasternTime();
        
        if (ReportIsQueued(report))
        {
            Logging.LogInfo("Info", "OrderDispatcher", $"Delaying report {report.Symbol} {report.TradedSymbol} {report.UserOrderId} {report.OrderQty} {report.LastQty} {report.ExecType}");
            return;
        }
        
        Dispatch(report);
    }

    private void GenerateNotification(ExecutionReportDto report)
    {
        // Leg orders raise no error and no sound.
        if (report.IsLegOrder) return;
        
        if (report.ExecType == FixExecutionReport.Rejected)
            _subscriptionManager.SetOrderError(report);

        // The cast makes the switch result nullable, so other execution types map to null and play
        // no sound.
        var soundEvent = report.ExecType switch
        {
            FixExecutionReport.Fill => SoundEvent.OrderFill,
            FixExecutionReport.PartialFill => SoundEvent.PartialFill,
            FixExecutionReport.Rejected => SoundEvent.Error,

            _ => (SoundEvent?)null
        };

        if (soundEvent == null) return;

        _subscriptionManager.PlaySound(soundEvent.Value);
    }

    /// <summary>
    /// There can be cases in which we receive order acks before we've actually received the order confirmation from the REST endpoint.
    /// In those cases, we have to dispatch them last, to avoid an Order appearing to be created by the ack order message instead of the
    /// actual order confirmation.
    /// </summary>
    private bool ReportIsQueued(ExecutionReportDto report)
    {
        lock (_newOrderConfirmationQueue)
        {
            var queue = _newOrderConfirmationQueue.ValueOf(report.UserOrderId);
            if (queue == null)
                return false;

            // The report stays in the queue until DequeueReportsFor is called for this id.
            queue.Enqueue(report);

            return true;
        }
    }
}
