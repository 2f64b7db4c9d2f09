/*
 * Builds client order ids for new orders and for cancel requests. A new id joins a prefix, a
 * sender part, the application build number, a local time stamp and a process-wide counter. The
 * prefix depends on runtime type, back-office mode and order method. Cancel ids add the same
 * counter to the order's own cancel id. Because both kinds of id draw from one counter, no counter
 * value is reused between them within a process.
 */
using System;
using System.Threading;
using CommunityToolkit.Diagnostics;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Orders;

public class ClientOrderIdProvider : IClientOrderIdProvider
{
    /// <summary>
    /// Starts at zero, so the first id gets counter 1; Interlocked.Increment wraps to int.MinValue
    /// after int.MaxValue.
    /// </summary>
    private volatile int _orderIdSeed;

    private const string RiskManagerMagicString = "RISKMGR";

    private readonly IApplicationInfoProvider _applicationInfoProvider;
    private readonly ISecurityTokenProvider _securityTokenProvider;


    public ClientOrderIdProvider(IApplicationInfoProvider applicationInfoProvider, ISecurityTokenProvider securityTokenProvider)
    {
        Guard.IsNotNull(applicationInfoProvider);
        Guard.IsNotNull(securityTokenProvider);
        
        _applicationInfoProvider = applicationInfoProvider;
        _securityTokenProvider = securityTokenProvider;
    }

    public ClientOrderId CreateNew(OrderMethod? orderMethod)
    {
        //  Can't use 'ClientID' here, because RiskManager does not have an assigned ClientID
        var senderCompId = _applicationInfoProvider.IsBackOffice ? $"{RiskManagerMagicString}.{_applicationInfoProvider.TraderId}" : _securityTokenProvider.SecurityToken?.CustomerID ?? string.Empty;

        // A null order method becomes the enum's default value and goes through the same prefix
        // mapping. Example on desktop, not back office: DisplayedAlgo, customer "abc", build 7,
        // counter 5 gives "dkABC-7.<stamp>.5".
        return new ClientOrderId($"{ToOrderIdPrefix(orderMethod.GetValueOrDefault())}{senderCompId.ToUpper()}-{_applicationInfoProvider.Version.Build}.{DateTime.Now:MMddhhmmss}.{OrderIDSeed}");
    }

    /// <summary>
    /// Each read increments atomically, so concurrent callers never get the same value.
    /// </summary>
    private int OrderIDSeed => Interlocked.Increment(ref _orderIdSeed);

    private string ToOrderIdPrefix(OrderMethod method)
    {
        string ToDesktopOrderIdPrefix(OrderMethod c) => c switch
        {
            OrderMethod.DisplayedAlgo => "dk",
            OrderMethod.ReservedAlgo  => "dr",
            OrderMethod.DarkLite      => "l",
            _                         => "d",
        };

        // Mobile runtimes ignore back-office mode and use "mk" or "m". Every other runtime uses
        // "r" in back office, else the desktop mapping ("dk", "dr", "l" or "d").
        return _applicationInfoProvider.RuntimeType switch
        {
            BaseUtils.Version.RuntimeType.Mobile or
            BaseUtils.Version.RuntimeType.MobileWeb or
            BaseUtils.Version.RuntimeType.MobileHandset => method switch
            {
                OrderMethod.DisplayedAlgo => "mk",
                _                         => "m"
            },

            _ => _applicationInfoProvider.IsBackOffice ? "r" : ToDesktopOrderIdPrefix(method)
        };
    }

    public ClientOrderId CreateCancelOrderId(IPortfolioOrder orderToCancel)
    {
        // Example: a cancel id "X12" and counter 9 give "X12c9".
        return new ClientOrderId($"{orderToCancel.CancelOrderId}c{OrderIDSeed}");
    }
}
