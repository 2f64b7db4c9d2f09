/*
 * Holds one time-and-price bucket of traded volume, split by where trades printed relative to the
 * quote: above the ask, at the ask, inside the spread, at the bid and below the bid.
 */
using System;
using BaseUtils.Markets;

namespace caltaVan.UI.MicrostructureFeed;

public readonly struct ChartTradeBucket
{
   public readonly DateTime Time;
   public readonly double Price;
   public readonly int SizeAboveAsk;
   public readonly int SizeAtAsk;
   public readonly int SizeInside;
   public readonly int SizeAtBid;
   public readonly int SizeBelowBid;

   public ChartTradeBucket(DateTime time, double price, int sizeAboveAsk, int sizeAtAsk, int sizeInside, int sizeAtBid, int sizeBelowBid)
   {
      Time = time;
      Price = price;
      SizeAboveAsk = sizeAboveAsk;
      SizeAtAsk = sizeAtAsk;
      SizeInside = sizeInside;
      SizeAtBid = sizeAtBid;
      SizeBelowBid = sizeBelowBid;
   }

   /// <summary>
   /// The first term is cast to long so the sum cannot overflow int; for example, two sizes of
   /// int.MaxValue total 4294967294.
   /// </summary>
   public long TotalSize => (long)SizeAboveAsk + SizeAtAsk + SizeInside + SizeAtBid + SizeBelowBid;
}
