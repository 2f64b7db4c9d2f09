/*
 * Turns a flow row, or just its key string, into a fixed multi-line tooltip for WPF bindings.
 * Convert first reduces the input to a key, then looks that key up in one switch of nine entries.
 * Anything unmatched ends as null, as do an empty string, a null value or another type. The
 * targetType, parameter and culture arguments are ignored, so the English text is the same in
 * every culture. The texts hold window, buffer and confidence figures as literals, so those
 * figures change only when they are edited here.
 */
using System.Globalization;
using System.Windows.Data;

namespace caltaVan.UI.MicrostructureFeed.Flow;

/// <summary>
/// Resolves a tooltip body for a <see cref="FlowRowVm"/>. Accepts either the row
/// itself or its <see cref="FlowRowVm.Key"/> string so the helper-toggle binding on
/// the Flow row helper module can reuse the same lookup table used by the title-bar
/// info tooltip. Unknown keys (footers, future additions) return <c>null</c> so the
/// file's <c>TargetNullValue=''</c> path keeps the chip empty.
///
/// Wording is audited against the actual flow-score contract in
/// <see cref="FlowCalculator"/>:
/// <list type="bullet">
///   <item>Buy/Sell/Delta are aggressor-window sums (midpoint prints excluded).</item>
///   <item>The Flow score is <c>clamp(Delta / (Buy + Sell) × 100, −100, +100)</c>,
///   EMA-smoothed, dead-zone softened, and multiplied by Confidence.</item>
///   <item>Confidence saturates when Buy + Sell reaches the 50,000-share target.</item>
/// </list>
/// </summary>
public sealed class FlowRowTooltipConverter : IValueConverter
{
    /// <summary>
    /// This is placed before formula and scale lines so they sit indented under their paragraph.
    /// The confidence entry adds one more space before 25% so that it lines up under 100%.
    /// </summary>
    private const string Indent = "   ";

    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A string is used as the key directly, which is what lets a binding pass a row's Key. A
        // row contributes its own Key. A null value matches neither typed arm and, like an empty
        // string, falls to the discard.
        var key = value switch
        {
            string s when s.Length > 0 => s,
            FlowRowVm row => row.Key,
            _ => null
        };
        if (key == null) return null;

        // Matching is exact and case-sensitive, since a string switch compares ordinally.
        // "flow.buy" matches, but "Flow.Buy" or a key with a trailing space returns null. A new
        // row gets a tooltip only once its key is added here as another literal arm. Each arm
        // concatenates a title, a blank line made of two newlines, and the explanation, with
        // Indent-prefixed lines for formulas.
        return key switch
        {
            "flow.buy" =>
                "Buy volume (aggressor window)" +
                "\n\nΣ size of prints that lifted the ask in the last rolling window " +
                "(TickType = AtAsk or AboveAsk). Midpoint / dark-pool prints are NOT counted here — " +
                "they have no aggressor side and fall into Inside vol instead." +
                "\n\n" + Indent + "Higher = more buying pressure being absorbed by the ask side" +
                "\n\nContribution column shows this as a % of aggressor volume (Buy + Sell), so the " +
                "row reads on the same ±100 scale as the rest of the panel.",

            "flow.sell" =>
                "Sell volume (aggressor window)" +
                "\n\nΣ size of prints that hit the bid in the last rolling window " +
                "(TickType = AtBid or BelowBid). Midpoint / dark-pool prints are NOT counted here (see Inside vol)." +
                "\n\n" + Indent + "Higher = more selling pressure being absorbed by the bid side" +
                "\n\nContribution column shows this as a NEGATIVE % of aggressor volume, so it visually " +
                "opposes Buy volume on the score scale.",

            "flow.delta" =>
                "Delta (Buy − Sell)" +
                "\n\nSigned net aggressor volume over the window. The raw Flow score is literally:" +
                "\n\n" + Indent + "ratio = Delta / (Buy + Sell)" +
                "\n" + Indent + "raw   = clamp(ratio × 100, −100, +100)" +
                "\n\nThe Contribution column here is that ratio × 100 — i.e. the Flow score BEFORE " +
                "smoothing / dead-zone / confidence. Add up Buy% + Sell% + Delta% in this section's " +
                "contribution column and you get exactly the pre-pipeline score.",

            "flow.inside" =>
                "Inside volume (not scored)" +
                "\n\nΣ size of prints reported between the bid and ask — midpoint crosses, dark-pool " +
                "sweeps, closing auction slices. These have no aggressor side by definition, so they're " +
                "shown for context but excluded from Buy / Sell / Delta and from the score itself." +
                "\n\n" + Indent + "Large Inside relative to Buy + Sell = real activity is happening off-lit; " +
                "take the Flow score with more care on this window.",

            "flow.trades" =>
                "Trades (window count)" +
                "\n\nNumber of distinct prints currently inside the rolling window, including Inside / " +
                "non-aggressor prints. Gives a sense of tape density that the volume-weighted Delta " +
                "can't — 3 × 1000-share prints and 300 × 10-share prints produce the same BuyVol but " +
                "very different microstructure." +
                "\n\nHard-capped at the calculator's buffer limit (default 10,000) to bound memory on " +
                "a storm of tape.",

            "flow.window" =>
                "Window (seconds)" +
                "\n\nWidth of the rolling aggregation window. Trades older than this are dropped from " +
                "Buy / Sell / Delta / Inside / Trades counts and stop contributing to the score." +
                "\n\nDefault 60 s. Shorter windows (10–20 s) are responsive but noisy; longer (2–5 min) " +
                "are stable but lag the turn. Configurable in the Settings tab.",

            "flow.score" =>
                "Flow score (published)" +
                "\n\nFinal number driving the Flow vertical bar and the amber Flow overlay on the " +
                "Intention chart:" +
                "\n\n" + Indent + "smoothed = α·raw + (1 − α)·prev-published" +
                "\n" + Indent + "damped   = smoothed × 0.35 if |smoothed| < DeadZone, else smoothed" +
                "\n" + Indent + "score    = clamp(damped × confidence, −100, +100)" +
                "\n\nSo the delta-ratio row above is the raw substrate; this row is after EMA smoothing, " +
                "dead-zone softening, and confidence scaling.",

            "flow.confidence" =>
                "Flow confidence" +
                "\n\nHow \"full\" the aggressor window is — saturates to 100% once Buy + Sell volume " +
                "reaches the calculator's ConfidenceFullVolume target (default 50,000 shares)." +
                "\n\n" + Indent + "100% = full conviction, publish the score as-is" +
                "\n" + Indent + " 25% = thin window, amplitude damped accordingly" +
                "\n\nKeeps the Flow panel honest on quiet names or between bursts: a +90 ratio on 2,000 " +
                "shares of aggressor volume lands as +4 once confidence folds in.",

            "flow.slope" =>
                "Flow slope (per tick)" +
                "\n\nPublished score − previous published score. Positive = flow strengthening, " +
                "negative = flow fading." +
                "\n\nIt's per UI tick (~300 ms), not per-second. A slope of +5 means the score rose " +
                "5 points between the last two publishes — useful for spotting the moment aggressor " +
                "balance flips before the bar itself crosses zero.",

            _ => null
        };
    }

    /// <summary>
    /// The tooltips are display-only, so a two-way binding that writes back through this converter
    /// throws NotSupportedException.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
