namespace caltaVan.Trader200
{
    /// <summary>
    /// A Level II filter indicator as DataMgr_ComHandler relays it to the windows: the filter's
    /// type, the colour of its indicator and the indicator's tooltip.
    /// </summary>
    public class LevelIIFilter
    {
        public string FilterType { get; set; }
        public string IndicatorColour { get; set; }
        public string TooltipText { get; set; }
    }
}
