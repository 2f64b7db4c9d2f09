using System;
using BaseUtils.Interfaces;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using Sessions;

namespace CybeVio.Interfaces
{
    /// <summary>
    /// The control a chart model draws into (the WPF chart, the WinForms chart): its size and
    /// visibility, the mouse and keyboard state, its scroll bar and cursor, and the thread it
    /// paints on.
    /// </summary>
    public interface IChartControl
    {
        ChartModel Model { get; }

        int Width { get; }

        int Height { get; }

        bool Visible { get; }

        IChartScrollBar ScrollBar { get; }

        ISessionTimeData SessionTimeData { get; }

        bool BottomPanelVisible { get; set; }

        int BottomPanelHeight { get; set; }

        bool MouseWithinBounds { get; }

        bool MouseWithinBoundsCrossHair { get; }

        bool IsLeftMouseDown { get; }

        bool IsControlPressed { get; }

        ChartCursor CurrentCursor { get; set; }

        ChartPoint Position { get; }

        IImage CreateImage(byte[] data);

        void Invalidate();

        void InvokeOnDispatcher(Action action);
    }
}
