/*
 * Records the save level the Skia canvas returns on creation; Restore passes this state back to
 * SkiaChartCanvas to unwind to that level.
 */
using CybeVio.ChartControl.Renderer;

namespace CybeVio.Skia;

public class SkiaChartCanvasState : IChartCanvasState
{
    public SkiaChartCanvas Canvas { get; }
    public int State { get; }

    public SkiaChartCanvasState(SkiaChartCanvas canvas)
    {
        Canvas = canvas;
        State = Canvas.Canvas.Canvas.Save();
    }

    public void Restore() => Canvas.Restore(this);
}
