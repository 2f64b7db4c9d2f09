namespace CybeVio
{
    /// <summary>
    /// Where the text positions handed to the canvases sit relative to the glyphs.
    /// </summary>
    public enum FontBase
    {
        Baseline,
        Top
    }

    /// <summary>
    /// The chart's font settings shared by the canvases and the band titles.
    /// </summary>
    public class FontManager
    {
        public static FontManager Default { get; } = new FontManager();

        /// <summary>
        /// Family of the chart text; the name the embedded typeface is registered under.
        /// </summary>
        public string ChartDefaultFont { get; set; } = "BaselGroteskBook";

        /// <summary>
        /// Added to every configured font size.
        /// </summary>
        public float FontSizeCompensation { get; set; } = 3.3f;

        public FontBase FontBase { get; set; } = FontBase.Baseline;

        /// <summary>
        /// Top and bottom of a band title's text line, in pixels below the title's top.
        /// </summary>
        public int TitleOffsetTop { get; set; } = 0;

        public int TitleOffsetBottom { get; set; } = 16;
    }
}
