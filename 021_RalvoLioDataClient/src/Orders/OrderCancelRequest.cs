/*
 * Immutable request to cancel an existing order. It is built from a portfolio order and turned
 * into the OrderCancel model that the order placement service sends to the account API.
 */
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using System;

namespace RalvoLio.DataClient.Orders
{
    public readonly record struct OrderCancelRequest(
        string Account,
        ClientOrderId UserOrderId,
        ClientOrderId ClOrdID,
        ClientOrderId OrigClOrdID,
        OrderInstrumentId Symbol,
        FixSide Side,
        DateTime ClientCreatedUtc,
        bool IsClientOriginated = true
    )
    {
        /// <summary>
        /// A fresh cancel id comes from the provider, while OrigClOrdID carries the order's current
        /// client id. The traded symbol is used when it is not null, otherwise Symbol, and the
        /// creation time is stamped now in UTC.
        /// </summary>
        public static OrderCancelRequest FromPortfolioOrder(IPortfolioOrder orderToCancel, IClientOrderIdProvider idProvider)
        => new
        (
            orderToCancel.Account,
            new(orderToCancel.UserOrderId),
            idProvider.CreateCancelOrderId(orderToCancel),
            new(orderToCancel.ClientOrderId),
            new(orderToCancel.TradedSymbol ?? orderToCancel.Symbol),
            orderToCancel.OrderSide,
            DateTime.UtcNow
        );

        /// <summary>
        /// Unwraps each id and instrument wrapper to its raw Id or Symbol value for the internal
        /// model.
        /// </summary>
        internal OrderCancel AsOrderCancel()
        => new OrderCancel
        {
            Account = Account,
            ClientCreatedUtc = ClientCreatedUtc,
            ClOrdID = ClOrdID.Id,
            IsClientOriginated = IsClientOriginated,
            OrigClOrdID = OrigClOrdID.Id,
            Side = Side,
            Symbol = Symbol.Symbol,
            UserOrderId = UserOrderId.Id
        };
    }
}
