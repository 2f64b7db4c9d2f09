/*
 * Plain mutable record implementing ITimeSaleData for one time-and-sales print. Nothing is
 * validated or derived, and the string properties start as null until a creator sets them.
 */
using System;
using BaseUtils.Markets;

namespace RalvoLio.DataClient.Subscriptions;

public class TimeSaleData : ITimeSaleData
{
    public long Id { get; set; }
    public DateTime ActualTime { get; set; }
    public double Price { get; set; }
    public TimeAndSaleDataType DataType { get; set; }
    public int Size { get; set; }
    public string Exch { get; set; }
    public char PriceType { get; set; }
    public string ConditionFlag { get; set; }
    public string TradeFlag { get; set; }
    public TradeTickType TickType { get; set; }
    public string Symbol { get; set; }
}
