using System.Drawing.Drawing2D;
using CybeVio.ChartControl.Renderer;

namespace CybeVio.WinControl.ChartRenderer.Winforms
{
    /// <summary>
    /// A saved GDI+ graphics state (transform and clip) of a WinChartCanvas.
    /// </summary>
    public class WinChartCanvasState : IChartCanvasState
    {
        public WinChartCanvasState(WinChartCanvas canvas)
        {
            Canvas = canvas;
            State = canvas.Canvas.Save();
        }

        public WinChartCanvas Canvas { get; }

        public GraphicsState State { get; }

        public void Restore() => Canvas.Restore(this);
    }
}
