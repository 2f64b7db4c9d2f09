/*
 * Adds a query on an order service that lists its open orders of one security type matching a
 * symbol, oldest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils.Markets;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace RalvoLio.DataClient.OrderService;

public static class OrderDataServiceExtensions
{
    /// <summary>
    /// Gets all open orders (shares only) for the provided symbol, sorted by oldest first
    /// </summary>
    public static IReadOnlyList<IPortfolioOrder> AllOpenOrders(this IOrderDataService orderDataService,
        string symbol,
        SecurityType securityType = SecurityType.Stock)
    {
        // A null or empty symbol turns off the symbol filter; otherwise the symbol must match
        // Symbol or TradedSymbol case-sensitively.
        return orderDataService.AllOrders.Items.Where(o => o.IsOpenOrder()).Where(o => o.SecurityType == securityType)
            .Where(o => string.IsNullOrEmpty(symbol) ||
                        string.Equals(o.Symbol, symbol, StringComparison.Ordinal) ||
                        string.Equals(o.TradedSymbol, symbol, StringComparison.Ordinal))
            .OrderBy(o => o.Created).ToList();
    }
}
