/*
 * An order record in its raw form: one-character codes for side, status, type, time in force,
 * security type and more, plus quantities, prices and ids; VirtualReadData and VirtualWriteData
 * take a byte buffer and a start offset and return an int.
 */
using System;

namespace RalvoLio.DataClient.Interfaces
{
    public interface IOrder
    {
        /// <summary>
        /// Every object already has ToString; redeclaring it here only lists it as part of the
        /// contract.
        /// </summary>
        string ToString();
        int VirtualReadData(byte[] buffer, int offset);
        int VirtualWriteData(byte[] buffer, int offset);
        string Account { get; }
        char AccountType { get; }
        long Cancelled { get; }
        string CliOrdId { get; }
        /// <summary>
        /// The option expiry is a plain long here, where IPortfolioOrder offers a nullable
        /// DateTime.
        /// </summary>
        long DTOptExpire { get; }
        char ExecInstr { get; }
        long LvsQty { get; }
        long MaxDisplayQty { get; }
        char OpenClose { get; }
        double PriceAvg { get; }
        double PriceLMT { get; }
        double PriceRootSym { get; }
        double PriceStop { get; }
        double PriceStrike { get; }
        char PutCall { get; }
        long Quantity { get; }
        char Reserved { get; }
        string RootSymbol { get; }
        string Route { get; }
        char SecurityType { get; }
        char Side { get; }
        char Status { get; }
        string Symbol { get; }
        char Tif { get; }
        char Type { get; }
        string UserOrdId { get; }
    }
}
