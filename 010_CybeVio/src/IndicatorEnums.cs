namespace CybeVio
{
    /// <summary>
    /// The band an indicator or one of its series is drawn in: the price band or a band of its own
    /// below it.
    /// </summary>
    public enum ChartBandType
    {
        Price,
        Secondary
    }

    public enum IndicatorDrawStyle
    {
        Line,
        LineWithSign
    }

    /// <summary>
    /// How a series takes part in the vertical range of its band.
    /// </summary>
    public enum SeriesMinMaxContribution
    {
        None,
        TrueRange
    }

    /// <summary>
    /// The bar values an indicator is computed from: the main security's work price, its close,
    /// its volume or its bar dates.
    /// </summary>
    public enum IndicatorSourceType
    {
        MainWork,
        MainClose,
        MainVolume,
        MainDate
    }

    public enum MovingAverageStyle
    {
        Simple,
        Exponential
    }

    public enum MovingAverageStyleEx
    {
        Simple,
        Exponential,
        Triangular
    }

    public enum IndicatorPenWeight
    {
        VeryThin = 1,
        Single = 2
    }
}
