/*
 * Builds the two-line text shown for each feed event. Generate switches on the event type, picks
 * the event fields that type uses, and formats them into a headline, a newline and a detail line.
 * GenerateAbsorption builds the same absorption detail line but changes the verb by phase. Prices
 * go through FormatPrice and share counts through FormatSize. An unrecognised event type falls
 * back to its enum name.
 */
using System;
using System.Globalization;
using caltaVan.UI.MicrostructureFeed.Absorption;

namespace caltaVan.UI.MicrostructureFeed
{
    // Human-readable message conversion for microstructure events.
    //
    // Language guidelines:
    //  - Describe visible liquidity / book behavior, never intent.
    //  - Avoid "iceberg", "spoof", "manipulation".
    //  - Numbers should be near-universally meaningful (%, share counts, ratios).
    //
    // Keep this class the single source of text creation for all new event categories.
    public static class FeedMessageGenerator
    {
        public static string Generate(string symbol, MicrostructureFeedEvent evt)
        {
            // Sides other than Bid and Ask read as "book"/"Book", so an event without a side still
            // yields a complete sentence.
            string sideWord = evt.Side == BookSide.Bid ? "bid" : evt.Side == BookSide.Ask ? "ask" : "book";
            string sideUpper = evt.Side == BookSide.Bid ? "Bid" : evt.Side == BookSide.Ask ? "Ask" : "Book";

            switch (evt.Type)
            {
                case FeedEventType.WallAppearing:
                    // Ratio prints with one decimal, so 4.26 shows as "4.3× typical depth".
                    return
                        $"Large {sideWord} wall appeared\n" +
                        $"{FormatPrice(evt.Price)} — {FormatSize(evt.Size)} shares " +
                        $"({evt.Ratio:F1}× typical depth)";

                case FeedEventType.WallRemoved:
                    return
                        $"Large {sideWord} liquidity removed at {FormatPrice(evt.Price)}\n" +
                        $"{FormatSize(evt.PreviousSize)} shares pulled ({evt.Percent:F0}% removed)";

                case FeedEventType.LiquidityThinning:
                    return $"{sideUpper} side thinning\nDepth reduced {evt.Percent:F0}%";

                case FeedEventType.BookImbalance:
                    // Percent is the named side's share and the other side gets its complement: a
                    // bid event with Percent 72 reads "Bids 72% vs Asks 28%".
                    return evt.Side == BookSide.Bid
                        ? $"Order book imbalance\nBids {evt.Percent:F0}% vs Asks {100 - evt.Percent:F0}%"
                        : $"Order book imbalance\nAsks {evt.Percent:F0}% vs Bids {100 - evt.Percent:F0}%";

                case FeedEventType.Cluster:
                    // Ask clusters read as resistance; bid and any other side read as support.
                    string wallKind = evt.Side == BookSide.Ask ? "Resistance" : "Support";
                    return
                        $"{wallKind} cluster forming\n" +
                        $"{FormatPrice(evt.Price)}–{FormatPrice(evt.PriceEnd)} — " +
                        $"{FormatSize(evt.Size)} shares across {evt.LevelCount} levels";

                case FeedEventType.LadderShift:
                    // Only the sign of Ratio matters here: any positive value reads as moving up,
                    // and zero or negative reads as shifting down.
                    return evt.Ratio > 0
                        ? $"{sideUpper} ladder moving up\n{(evt.Side == BookSide.Bid ? "Support" : "Offers")} stepping higher"
                        : $"{sideUpper} ladder shifting down\n{(evt.Side == BookSide.Ask ? "Sellers" : "Support")} lowering";

                case FeedEventType.PressureShift:
                    // A Ratio of exactly 1 counts as strengthening; both branches show the old and
                    // new best sizes.
                    return evt.Ratio >= 1
                        ? $"Best {sideWord} strengthening\n{sideUpper} size increased {FormatSize(evt.PreviousSize)} → {FormatSize(evt.Size)}"
                        : $"Best {sideWord} weakening\n{sideUpper} size decreased {FormatSize(evt.PreviousSize)} → {FormatSize(evt.Size)}";

                case FeedEventType.LiquidityGap:
                    return
                        $"Liquidity gap detected\n" +
                        $"Only {FormatSize(evt.Size)} shares between {FormatPrice(evt.Price)} and {FormatPrice(evt.PriceEnd)}";

                case FeedEventType.LiquidityBuilding:
                    return
                        $"{sideUpper} support building\n" +
                        $"+{FormatSize(evt.Size)} shares added across {evt.LevelCount} levels";

                case FeedEventType.SpreadChange:
                    // The widening line prints PreviousSize divided by 100 as the earlier value,
                    // so PreviousSize 5 prints "0.05", and Price as the current value. A Ratio of
                    // exactly 1 reads as widening. The tightening line carries no numbers.
                    return evt.Ratio >= 1
                        ? $"Spread widening\n{FormatPrice(evt.PreviousSize / 100.0)} → {FormatPrice(evt.Price)}"
                        : $"Spread tightening\nLiquidity improving";

                case FeedEventType.BookExpansion:
                    return $"Order book expansion\n+{evt.Percent:F0}% depth on {sideWord} side";

                case FeedEventType.BookContraction:
                    // Size and PreviousSize print as plain integers, not through FormatSize,
                    // because the message presents them as level counts.
                    return
                        $"Book contraction\n" +
                        $"{evt.LevelCount} fewer {sideWord} price levels " +
                        $"({evt.Percent:F0}% of prior count, {evt.Size} now vs {evt.PreviousSize} before)";

                case FeedEventType.MmConcentration:
                    return
                        $"Liquidity dominated by {evt.Mmid}\n" +
                        $"{evt.Percent:F0}% of visible {sideWord} depth across {evt.LevelCount} levels";

                case FeedEventType.LiquidityMigration:
                    // Bid liquidity reads as moving higher; ask and any other side read as lower.
                    return
                        $"{sideUpper} liquidity moving " +
                        $"{(evt.Side == BookSide.Bid ? "higher" : "lower")}\n" +
                        $"Orders stepping from {FormatPrice(evt.Price)} → {FormatPrice(evt.PriceEnd)}";

                case FeedEventType.QuoteChurn:
                    return
                        $"Order book activity spike\n" +
                        $"{evt.UpdateCount} quote updates ({evt.Ratio:F0}/sec)";

                case FeedEventType.BuyAbsorption:
                    return
                        $"Heavy buying absorbed at {FormatPrice(evt.Price)}\n" +
                        $"{FormatSize(evt.Size)} shares · {evt.DurationSec:F0}s · strength {evt.Strength:F0}";

                case FeedEventType.SellAbsorption:
                    return
                        $"Heavy selling absorbed at {FormatPrice(evt.Price)}\n" +
                        $"{FormatSize(evt.Size)} shares · {evt.DurationSec:F0}s · strength {evt.Strength:F0}";

                default:
                    // Unhandled types still produce text, the enum member name, rather than an
                    // empty row.
                    return evt.Type.ToString();
            }
        }

        // Overload for absorption events so begin/update/end can vary phrasing while sharing the data path.
        // Caller passes the kind separately because the existing FeedEventType carries no persistence state.
        public static string GenerateAbsorption(string symbol, MicrostructureFeedEvent evt, AbsorptionEventKind kind)
        {
            // An unrecognised kind falls back to the same wording as Begin.
            string verb;
            switch (kind)
            {
                case AbsorptionEventKind.Begin:  verb = "absorbed"; break;
                case AbsorptionEventKind.Update: verb = "still absorbing"; break;
                case AbsorptionEventKind.End:    verb = "absorption ended"; break;
                default:                         verb = "absorbed"; break;
            }

            // Any type other than BuyAbsorption, SellAbsorption included, reads as selling.
            string verbUpper = evt.Type == FeedEventType.BuyAbsorption ? "Heavy buying" : "Heavy selling";
            return $"{verbUpper} {verb} at {FormatPrice(evt.Price)}\n" +
                   $"{FormatSize(evt.Size)} shares · {evt.DurationSec:F0}s · strength {evt.Strength:F0}";
        }

        // Formatting helpers consuming MicrostructureFeedEvent fields directly,
        // keeping message generation independent of downstream presentation code.
        private static string FormatPrice(double price) => price.ToString("F2", CultureInfo.InvariantCulture);

        // Collapses raw share counts into compact readable units (e.g., 15000 -> 15.0K).
        private static string FormatSize(uint size)
        {
            // Thresholds are checked largest first: 2,500,000 gives "2.5M", 15,000 gives "15.0K",
            // and 9,999 stays exact as "9,999" with an invariant group separator.
            if (size >= 1_000_000) return (size / 1_000_000.0).ToString("F1") + "M";
            if (size >= 10_000) return (size / 1_000.0).ToString("F1") + "K";
            return size.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
