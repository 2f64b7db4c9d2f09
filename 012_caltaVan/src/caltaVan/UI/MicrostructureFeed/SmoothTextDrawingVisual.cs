using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// DrawingVisual with smooth text rendering hints.
/// Note: TextFormattingMode.Ideal is a DrawingContext.DrawText parameter, not a Visual
/// property, so it must be passed directly at draw time rather than set here.
/// </summary>
internal sealed class SmoothTextDrawingVisual : DrawingVisual
{
    /// <summary>
    /// Grayscale with animated hinting avoids colour fringes and glyph jitter on text that is
    /// redrawn often.
    /// </summary>
    public SmoothTextDrawingVisual()
    {
        VisualTextHintingMode = TextHintingMode.Animated;
        VisualTextRenderingMode = TextRenderingMode.Grayscale;
    }
}
