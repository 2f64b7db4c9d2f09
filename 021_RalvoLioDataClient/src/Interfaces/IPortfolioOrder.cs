/*
 * An order as the portfolio shows it. Many members parallel those of IOrder and IOrderDetails1
 * under fuller names and stronger types: enums for side, status, time in force, order type and
 * account type, a DateTime for Created and Updated where IOrderDetails1 has ulong, and a
 * SecurityType enum in place of a char code.
 */
using System;
using RalvoLio.Models.DataClient.Interfaces;
using BaseUtils.Markets;
using RalvoLio.DataClient.Types;

namespace RalvoLio.DataClient.Interfaces
{
    public interface IPortfolioOrder
    {
        string Account { get; }
        string Symbol { get; }
        string UserOrderId { get; }
        string ClientOrderId { get; }
        string Route { get; }

        long Quantity { get; }
        long LeavesQuantity { get; }
        long Executed { get; }
        double LimitPrice { get; }
        double StopPrice { get; }
        double AveragePrice { get; }
        /// <summary>
        /// PutCall, OpenClose, ExecutionInstructions and OptionAttribute stay one-character codes,
        /// as in the raw records.
        /// </summary>
        char PutCall { get; }
        SecurityType SecurityType { get; }
        enumOrdSide OrderSide { get; }
        enumOrdStatus OrderStatus { get; }
        enumTIF TimeInForce { get; }
        enumOrdType OrderType { get; }
        /// <summary>
        /// Nullable, so a reader must handle an order that carries no expiry date.
        /// </summary>
        DateTime? OptionExpirationDate { get; }

        char OpenClose { get; }
        string RootSymbol { get; }
        double RootSymbolPrice { get; }
        long Cancelled { get; }
        long MaxDisplayQuantity { get; }
        enumAccountType AccountType { get; }
        char ExecutionInstructions { get; }
        string CancelOrderId { get; }
        DateTime Created { get; }
        int DBOrderId { get; }
        double LastPrice { get; }
        long LastQuantity { get; }
        long Open { get; }
        char OptionAttribute { get; }
        double OrdPegDiff { get; }
        string OrigTrader { get; }
        double ReferencePrice { get; }
        ulong RiskOrderId { get; }
        string Text { get; }
        DateTime Updated { get; }
    }
}
