/*
 * The members have no explicit values, so each number is its position, from 0
 * (DaySeparatorPenStyle) to 17 (DateAxisTextLineGap). Inserting or reordering a key changes the
 * numbers of the keys after it.
 */
namespace CybeVio.Configuration
{
    /// <summary>
    /// Keys of the chart's global display settings (see GlobalSettings).
    /// </summary>
    public enum GlobalParameter
    {
        DaySeparatorPenStyle,
        FixedHeightOffset,
        MasterSessionLine,
        SecondSessionLine,
        ChartBandLine,
        SecurityLine,
        MajorGridLines,
        ChartTitleLineColor,
        ChartTitleLinePenStyle,
        PriceAxisLabelMargin,
        ChartBandTitlePadding,
        IndicatorSpacesAfterValue,
        VisibleHighLowConnectorPenWeight,
        RemainingCandleTimeLocation,
        IsDrawTimerBased,
        GluePointsEnabled,
        LabelsSeparation,
        DateAxisTextLineGap
    }
}
