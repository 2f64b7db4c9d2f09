/*
 * The common settable fields of an order. FIX enums cover account type, side, status, order type,
 * time in force, exec instruction, open/close and put/call. Quantities and prices are decimal, and
 * there are option fields for strike, expiry and root symbol, plus multi-leg links and timestamps.
 */
using System;
using RalvoLio.FixAPI.Enums;
using BaseUtils.Markets;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IBaseOrder
    {
        string Account { get; set; }
        FixAccountType AccountType { get; set; }
        decimal Cancelled { get; set; }
        string CliOrdId { get; set; }
        DateTime DTOptExpire { get; set; }
        FixExecInst ExecInstr { get; set; }
        decimal LvsQty { get; set; }
        decimal MaxDisplayQty { get; set; }
        FixOpenClose OpenClose { get; set; }
        decimal PriceAvg { get; set; }
        decimal PriceLMT { get; set; }
        decimal PriceRootSym { get; set; }
        decimal PriceStop { get; set; }
        decimal PriceStrike { get; set; }
        FixPutCall PutCall { get; set; }
        decimal Quantity { get; set; }
        char Reserved { get; set; }
        string RootSymbol { get; set; }
        string Route { get; set; }
        SecurityType SecurityType { get; set; }
        long MlegID { get; set; } // Used for track fill new message
        int LegIndex { get; set; }
        FixSide Side { get; set; }
        FixOrderStatus Status { get; set; }
        string Symbol { get; set; }
        string TradedSymbol { get; set; }
        FixTimeInForce Tif { get; set; }
        FixOrderType Type { get; set; }
        string UserOrdId { get; set; }
        /// <summary>
        /// Instructions is a raw byte rather than an enum, as in LocatesShortList.
        /// </summary>
        byte Instructions { get; set; }
        DateTime StartTime { get; set; }
        DateTime LastUpdated { get; set; }
        decimal LastPrice { get; set; }
        decimal LastQty { get; set; }
        string Text { get; set; }
        /// <summary>
        /// PegDifference is read together with PegOffsetType, the FIX field that says how the
        /// offset is measured.
        /// </summary>
        decimal PegDifference { get; set; }
        FixPegOffsetType PegOffsetType { get; set; }
    }
}
