/*
 * Constant pixel offsets and size deltas, as compile-time integers, for adjusting chart text
 * rendering; four of the six are zero.
 */
namespace CybeVio.WpfControl;

public static class WpfChartRenderCompensation
{
    public const int FontVerticalOffsetPx = 0;
    public const int AxisLabelVerticalOffsetPx = 0;
    public const int RemainingTimeVerticalOffsetPx = 4;
    public const int NoteFontSizeDelta = 0;
    public const int TitleRowHeightShrinkPx = 4;
    public const int TitleVerticalOffsetPx = 2;
}
