/*
 * Turns a feature-row identifier into the multi-paragraph help text shown as a tooltip in the
 * intention panel. Conversion runs in two stages. The first switch reduces whatever the binding
 * supplies to a key string. The second switch maps that key to a fixed block of text. The texts
 * are grouped as structural features, dynamic features, the event impulse and the score-panel
 * rows. The converter holds no state, so one instance can serve any number of bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace caltaVan.UI.MicrostructureFeed.Intention
{
    /// <summary>
    /// WPF value converter: maps a row's Key (string) or a row-VM / feature-row object
    /// to the "how to read this" tooltip text.
    ///
    /// An empty string, an unsupported value or an unknown key yields <b>null</b>.
    /// </summary>
    public sealed class IntentionRowTooltipConverter : IValueConverter
    {
        /// <summary>
        /// Three spaces that set the sign-legend lines in from the paragraphs around them. In the
        /// "fImb" text the zero line adds two more spaces, so its "0" lines up under the digit of
        /// "+1" and "−1".
        /// </summary>
        private const string Indent = "   ";

        /// <summary>
        /// Only value is read; targetType, parameter and culture are ignored. The same key
        /// therefore gives the same text whatever the UI culture or the binding's target property.
        /// The result is either one of the literal strings below or null.
        /// </summary>
        public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Pattern order matters here. A string is accepted only when it has at least one
            // character. An empty string falls through to the discard arm, as does a null value or
            // any other type, and so leads to null. A row view model and a feature row both
            // contribute their Key property. For example, a row whose Key is "fFlow" gives the key
            // "fFlow", just as the plain string "fFlow" does. A row whose Key is null also lands
            // on the null arm of the next switch.
            var key = value switch
            {
                string s when s.Length > 0 => s,
                IntentionRowVm row => row.Key,
                IntentionFeatureRow feat => feat.Key,
                _ => null,
            };

            // Keys are matched as exact, case-sensitive string constants, so "Raw" or "fimb" find
            // no arm and yield null, and so does a null key. Each arm joins its paragraphs with
            // blank lines ("\n\n") and ends each legend line with a single "\n". The weights,
            // formulas and defaults quoted in the texts are fixed wording; nothing here reads them
            // from the scoring code. If a feature key is renamed elsewhere, the matching arm here
            // must be renamed too, or that row quietly loses its tooltip.
            return key switch
            {
                // Structural
                "fImb" =>
                    "Near-mid weighted imbalance\n\n" +
                    "Exponentially weighted bid vs ask size across the top ~12 levels; levels closer to the inside count more.\n\n" +
                    $"{Indent}+1 = bid side dominant\n" +
                    $"{Indent}−1 = ask side dominant\n" +
                    $"{Indent}  0 = balanced\n\n" +
                    "Highest-weight structural feature (0.35 × 0.45 = 0.158 of raw). This is the single most informative book-state input.",

                "fWalls" =>
                    "Wall asymmetry\n\n" +
                    "Continuous wall signal: each level ≥3× the rolling median size contributes its excess, discounted by distance from the inside. Not cooldown-gated — walls show up the instant they're visible.\n\n" +
                    $"{Indent}+ = bid walls dominate (support)\n" +
                    $"{Indent}− = ask walls dominate (resistance)\n\n" +
                    "Weight 0.20 inside the structural layer.",

                "fCluster" =>
                    "Cluster asymmetry\n\n" +
                    "Consecutive stacks of above-median levels per side; longer runs close to the inside count for more than a single outlier deep in the book.\n\n" +
                    $"{Indent}+ = bid-side shelf / support cluster\n" +
                    $"{Indent}− = ask-side shelf / resistance cluster\n\n" +
                    "Weight 0.15 inside the structural layer.",

                "fGradient" =>
                    "Depth gradient (near vs far)\n\n" +
                    "Ratio of the first 5 levels' size to total side size. Captures book shape — a deep bid wall at level 15 with nothing near the inside will NOT read as bullish here (near-mid imbalance handles that).\n\n" +
                    $"{Indent}+ = bid depth stacked tight to the inside\n" +
                    $"{Indent}− = ask depth stacked tight to the inside\n\n" +
                    "Weight 0.15 inside the structural layer.",

                "fCom" =>
                    "Ladder center of mass\n\n" +
                    "Index-weighted centroid of each side's depth. Bid COM lower (nearer inside) than ask COM = bid side pressed tighter = bullish.\n\n" +
                    $"{Indent}+ = bid depth centred nearer the inside\n" +
                    $"{Indent}− = ask depth centred nearer the inside\n\n" +
                    "Weight 0.15 inside the structural layer.",

                // Dynamic
                "fTop" =>
                    "Top-level pressure Δ\n\n" +
                    "Robust-z signed delta of best-bid vs best-ask size between ticks, normalized by a rolling MAD so the scale adapts per symbol. Price-matched — a pure ladder shift doesn't double-count here.\n\n" +
                    $"{Indent}+ = best bid strengthening relative to best ask\n" +
                    $"{Indent}− = best ask strengthening relative to best bid\n\n" +
                    "Highest-weight dynamic feature (0.40 × 0.35 = 0.14 of raw).",

                "fFlow" =>
                    "Liquidity flow near mid\n\n" +
                    "Net directional flow over the top 12 levels: size appearing on bid or disappearing from ask pushes bullish; the mirror pushes bearish. Normalized by rolling MAD.\n\n" +
                    $"{Indent}+ = bid adds + ask removes (buyers stepping in)\n" +
                    $"{Indent}− = bid removes + ask adds (sellers stepping in)\n\n" +
                    "Weight 0.35 inside the dynamic layer.",

                "fMigration" =>
                    "Migration velocity\n\n" +
                    "Change in each side's index-weighted COM between ticks. Bid COM moving toward the inside or ask COM retreating both read bullish.\n\n" +
                    $"{Indent}+ = bid pulling up / ask pulling away\n" +
                    $"{Indent}− = bid pulling away / ask pulling down\n\n" +
                    "Weight 0.25 inside the dynamic layer.",

                "fEventImpulse" =>
                    "Event impulses (decaying)\n\n" +
                    "Sparse detector firings (walls, pressure shifts, migrations, clusters, gaps) converted to a signed magnitude with a short half-life (1–5 seconds depending on event type). Explains recent shocks without letting them dominate long after the fact.\n\n" +
                    $"{Indent}+ = recent bullish detector fires decaying out\n" +
                    $"{Indent}− = recent bearish detector fires decaying out\n\n" +
                    "The whole event layer weighs 0.20 of raw — detectors are context, not the substrate.",

                // Score panel
                "raw" =>
                    "Raw score\n\n" +
                    "Sum of all 9 weighted feature contributions, scaled to [-100, +100]:\n\n" +
                    $"{Indent}raw = 100 × (0.45·structural + 0.35·dynamic + 0.20·event)\n\n" +
                    "This is the score BEFORE smoothing, dead-zone softening, or confidence. Add up the Contribution column above and you get exactly this number.",

                "smoothed" =>
                    "Smoothed (EMA)\n\n" +
                    "One step of exponential smoothing on the raw score:\n\n" +
                    $"{Indent}smoothed = α·raw + (1 − α)·prev-smoothed\n\n" +
                    "α is the Smoothing setting in the Settings tab (default 0.40). Higher α reacts faster but jitters more; lower α is steadier but lags.\n\n" +
                    "If |smoothed| is under the Dead zone setting, it's softened ×0.35 so the bar doesn't flicker around zero.",

                "confidence" =>
                    "Confidence multiplier\n\n" +
                    "Book-quality score in [0, 1] built from spread tightness, visible depth, symmetry, and quote regularity.\n\n" +
                    $"{Indent}100% = full conviction, publish the score as-is\n" +
                    $"{Indent} 25% = trash book, damp amplitude heavily\n\n" +
                    "Computed per tick, folded into the published value by multiplication. Keeps the panel honest on thin / one-MMID symbols — a +91 signal on a bad book lands as +24 instead.",

                "published" =>
                    "Published score\n\n" +
                    "Final number driving the vertical bar and the history chart:\n\n" +
                    $"{Indent}published = clamp(smoothed × confidence, −100, +100)\n\n" +
                    "Everything above is diagnostic context; this is what a trader reads.",

                "slope" =>
                    "Slope (per tick)\n\n" +
                    "Lightly smoothed rate of change of the published score — positive = intention rising, negative = fading. Drives the small arrow glyph next to the zero line on the bar.\n\n" +
                    "It's per-tick (~300 ms), not per-second. A slope of +5 means the score rose 5 points since the previous published value.",

                _ => null,
            };
        }

        /// <summary>
        /// Text cannot be turned back into a key, so this direction always throws
        /// NotSupportedException. Any binding that uses this converter must therefore never push a
        /// value back from target to source, as a TwoWay binding would.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
