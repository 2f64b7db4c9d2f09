/*
 * Immutable data carriers for the microstructure charts. They cover bid/ask points over time,
 * heatmap samples of sized price levels per side, event markers with an optional strength and
 * source feed item, ladder levels, price bands, and whole ladder snapshots with best prices and a
 * maximum size. Every constructor stores its arguments as given, except that the heatmap sample
 * adjusts its reference size.
 */
using System;
using System.Collections.Generic;

namespace caltaVan.UI.MicrostructureFeed;

public readonly record struct BidAskChartPoint(DateTime Time, double Bid, double Ask);

public readonly record struct BidAskHeatmapLevel(double Price, uint Size);

public sealed class BidAskHeatmapSample
{
   public BidAskHeatmapSample(DateTime time, double referenceSize, IReadOnlyList<BidAskHeatmapLevel> bids, IReadOnlyList<BidAskHeatmapLevel> asks)
   {
      Time = time;
      // A zero or negative reference size is replaced by 1, so a sample built with 0 or -5 reports
      // ReferenceSize 1, while positive values pass through unchanged.
      ReferenceSize = referenceSize <= 0 ? 1 : referenceSize;
      Bids = bids;
      Asks = asks;
   }

   public DateTime Time { get; }

   public double ReferenceSize { get; }

   public IReadOnlyList<BidAskHeatmapLevel> Bids { get; }

   public IReadOnlyList<BidAskHeatmapLevel> Asks { get; }
}

public sealed class BidAskChartEvent
{
   /// <summary>
   /// This overload is for events without a strength: it forwards to the full constructor with
   /// strength 0, and the feed item defaults to null.
   /// </summary>
   public BidAskChartEvent(DateTime time, double price, BookSide side, FeedEventType type, FeedItem feedItem = null)
      : this(time, price, side, type, 0, feedItem)
   {
   }

   public BidAskChartEvent(DateTime time, double price, BookSide side, FeedEventType type, double strength, FeedItem feedItem)
   {
      Time = time;
      Price = price;
      Side = side;
      Type = type;
      Strength = strength;
      FeedItem = feedItem;
   }

   public DateTime Time { get; }

   public double Price { get; }

   public BookSide Side { get; }

   public FeedEventType Type { get; }

   public double Strength { get; }

   public FeedItem FeedItem { get; }
}

public readonly record struct BookLadderLevel(double Price, uint Size, BookSide Side, int OrderCount = 0);

public readonly record struct PriceBand(double Low, double High, BookSide Side);

public sealed class BookLadderSnapshot
{
   /// <summary>
   /// The level lists are kept as the passed references rather than copied, so later changes to
   /// those lists show through the snapshot.
   /// </summary>
   public BookLadderSnapshot(DateTime timestamp, IReadOnlyList<BookLadderLevel> asks, IReadOnlyList<BookLadderLevel> bids, double bestBid, double bestAsk, uint maxSize)
   {
      Timestamp = timestamp;
      Asks = asks;
      Bids = bids;
      BestBid = bestBid;
      BestAsk = bestAsk;
      MaxSize = maxSize;
   }

   public DateTime Timestamp { get; }

   public IReadOnlyList<BookLadderLevel> Asks { get; }

   public IReadOnlyList<BookLadderLevel> Bids { get; }

   public double BestBid { get; }

   public double BestAsk { get; }

   public uint MaxSize { get; }

   /// <summary>
   /// Shared empty instance with a DateTime.MinValue timestamp, empty ask and bid arrays, and zero
   /// best prices and maximum size.
   /// </summary>
   public static readonly BookLadderSnapshot Empty = new(DateTime.MinValue, Array.Empty<BookLadderLevel>(), Array.Empty<BookLadderLevel>(), 0, 0, 0);
}
