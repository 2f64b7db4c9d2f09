/*
 * Immutable record of a single trade for charting, holding its time, price, size and tick type
 * exactly as passed in.
 */
using System;
using BaseUtils.Markets;

namespace caltaVan.UI.MicrostructureFeed;

public sealed class ChartTradePrint
{
   public ChartTradePrint(DateTime time, double price, int size, TradeTickType tickType)
   {
      Time = time;
      Price = price;
      Size = size;
      TickType = tickType;
   }

   public DateTime Time { get; }

   public double Price { get; }

   public int Size { get; }

   public TradeTickType TickType { get; }
}
