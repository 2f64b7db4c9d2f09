/*
 * Codes for technical errors found while building a new order, from a symbol mismatch through an
 * invalid account, each with a Description holding its display text. The values run one after
 * another from zero to eleven. Description attributes are read through reflection from
 * System.ComponentModel.
 */
using System;
using System.ComponentModel;

namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Technical error when creating new order.
    /// </summary>
    [Flags]
    public enum NewOrderCreationErrors
    {
        /// <summary>
        /// None is zero, the default of any field of this type, so an unset value reads as no
        /// error.
        /// </summary>
        [Description("No errors")]
        None = 0,
        [Description("Mismatch between Level 1's and order's symbols")]
        SymbolMismatch = 1,
        [Description("Invalid Symbol")]
        InvalidSymbol = 2,
        [Description("Symbol not found")]
        SymbolNotFound = 3,
        [Description("Route name invalid")]
        RouteInvalid = 4,
        [Description("Time in Force invalid")]
        TifInvalid = 5,
        [Description("Invalid Quantity")]
        QuantityInvalid = 6,
        [Description("Invalid Order Type")]
        OrderTypeInvalid = 7,
        [Description("Limit/low price invalid")]
        LimitPriceInvalid = 8,
        [Description("Stop/high price invalid")]
        StopPriceInvalid = 9,
        [Description("Low price is greater than high price")]
        RangeInvalid = 10,
        [Description("Account ID invalid")]
        AccountInvalid = 11
    }
}
