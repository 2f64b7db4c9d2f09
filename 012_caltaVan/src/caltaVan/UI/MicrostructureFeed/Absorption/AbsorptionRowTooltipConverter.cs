/*
 * Looks up fixed, multi-line explanatory text for an Absorption grid row, identified either by a
 * key string or by the row view model itself. Convert first works out a key, then matches it
 * against a set of known keys. Missing input and unknown keys both produce null. The converter is
 * one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace caltaVan.UI.MicrostructureFeed.Absorption
{
    /// <summary>
    /// Translates an <see cref="AbsorptionRowVm"/> (or its <see cref="AbsorptionRowVm.Key"/> string)
    /// into a rich multi-line tooltip. Returns null when no entry exists so the grid can omit the
    /// tooltip and keep the plain label.
    /// </summary>
    public sealed class AbsorptionRowTooltipConverter : IValueConverter
    {
        /// <summary>
        /// Three spaces placed before detail and formula lines so they sit indented under each
        /// heading.
        /// </summary>
        private const string Indent = "   ";

        /// <summary>
        /// Returns either a tooltip string or null. The parameter, target type and culture are not
        /// used, so the text is the same in every culture.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A non-empty string is used directly as the key, and a row view model contributes its
            // Key. Any other input gives no key, including an empty string, null or an unrelated
            // type.
            var key = value switch
            {
                string s when s.Length > 0 => s,
                AbsorptionRowVm vm => vm.Key,
                _ => null
            };

            // With no key to look up, the converter returns null straight away.
            if (key is null)
                return null;

            // Only exact, case-sensitive matches on the listed keys produce text. Any other key
            // gives null. As a worked example of the texts themselves, the flow formula with Buy
            // 300 and Sell 100 gives (200 / 400) × 100 = 50. The strength weights 0.35, 0.25, 0.20
            // and 0.20 add up to 1. So aggression 0.5, volume 1, duration 0.5 and stillness 1 give
            // 100 × (0.175 + 0.25 + 0.1 + 0.2) = 72.5.
            return key switch
            {
                "abs.state" => "Episode state\n\n" +
                               Indent + "Idle    — no absorption, calculator watching\n" +
                               Indent + "Arming  — condition just met, waiting for MinDuration\n" +
                               Indent + "Active  — Begin event fired; Update events will follow every 5 s until End\n\n" +
                               "Transitions are driven by the combination of Flow-score, aggressor volume, and Δprice " +
                               "against the active tier thresholds. The state is what decides whether a tick emits a feed event.",

                "abs.flow" => "Flow score (this calculator)\n\n" +
                              "Aggressor delta on the same −100..+100 scale as the Flow bar, but computed from the " +
                              "Absorption calculator's own rolling T&S buffer — it does NOT borrow from Flow settings, " +
                              "so retuning the Flow window does not shift Absorption thresholds.\n\n" +
                              Indent + "flow = clamp((Buy − Sell) / (Buy + Sell) × 100, −100, +100)\n\n" +
                              "An episode can only begin when |flow| ≥ AbsorptionFlowThreshold for the active tier.",

                "abs.buy" => "Buy volume (window)\n\n" +
                             "Σ size of prints that lifted the ask (AtAsk / AboveAsk) in the Absorption window. " +
                             "On its own this decides whether the Buy-absorption volume gate is open for the tier.\n\n" +
                             Indent + "If BuyVol ≥ AbsorptionMinVolume AND flow ≥ +threshold AND Δprice ≤ SmallMove → candidate = Buy.",

                "abs.sell" => "Sell volume (window)\n\n" +
                              "Σ size of prints that hit the bid (AtBid / BelowBid) in the Absorption window. " +
                              "Mirror of Buy volume — gates the Sell-absorption branch.\n\n" +
                              Indent + "If SellVol ≥ AbsorptionMinVolume AND flow ≤ −threshold AND Δprice ≥ −SmallMove → candidate = Sell.",

                "abs.delta" => "Δ price (window)\n\n" +
                               "Signed price change over the window, measured according to " +
                               "AbsorptionPriceMetric (mid in ticks, mid in bps, or last-trade in ticks). The whole point " +
                               "of absorption is that Δprice is SMALL while Flow is BIG — so the episode only holds while " +
                               "|Δprice| ≤ SmallMove for the active tier.\n\n" +
                               "Read together with Small move: Δprice is the actual move, Small move is the ceiling.",

                "abs.smallmove" => "Small move (tier ceiling)\n\n" +
                                   "The price-tolerance for absorption on the active tier. Lower values = stricter " +
                                   "(only truly pinned price counts). Units depend on AbsorptionPriceMetric " +
                                   "(ticks for mid/last, bps for mid-bps).\n\n" +
                                   Indent + "Higher tier = looser; lower tier = stricter (matches the rest of the feed).",

                "abs.duration" => "Duration (seconds)\n\n" +
                                  "How long the absorption condition has been held continuously.\n\n" +
                                  Indent + "Arming: the condition just started — when Duration ≥ AbsorptionMinDurationSec " +
                                  "the episode graduates to Active and fires a Begin event.\n" +
                                  Indent + "Active: keeps growing — feeds the Strength score so longer episodes render " +
                                  "bigger markers.\n\n" +
                                  "Resets the moment the condition breaks.",

                "abs.strength" => "Strength (0..100)\n\n" +
                                  "Composite severity score driving the chart marker size and shown in the feed message:\n\n" +
                                  Indent + "strength = 100 · (0.35·aggression + 0.25·volume + 0.20·duration + 0.20·stillness)\n\n" +
                                  "Where aggression = |flow| / 100, volume = aggressor / FullVolume, duration = sec / FullDuration, " +
                                  "stillness = 1 − |Δprice| / SmallMove. Lots of aggression + lots of volume + long duration + " +
                                  "no price reaction ⇒ Strength → 100.",

                "abs.window" => "Window (seconds)\n\n" +
                                "Rolling aggregation window for this calculator. Trades and mid samples older than this " +
                                "are evicted and stop contributing. Per-tier (Low / Mid / High) so the active preset alone " +
                                "sets how reactive Absorption is.",

                _ => null,
            };
        }

        /// <summary>
        /// The converter is one-way, so any attempt to write back through a binding fails.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
