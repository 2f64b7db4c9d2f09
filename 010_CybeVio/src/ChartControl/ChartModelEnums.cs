using System;

namespace CybeVio
{
    /// <summary>
    /// The part of the chart a point hits.
    /// </summary>
    public enum ChartPart
    {
        None,
        Axis,
        BandinAxis,
        BandSplit,
        Divider,
        DrawingObject,
        Indicator,
        Trade
    }

    public enum ChartDrawingStyle
    {
        Candle,
        CandleWicksColored,
        HeikinAshi
    }
}

namespace CybeVio.ChartControl.ChartRenderer
{
    /// <summary>
    /// The mouse cursors the chart asks its control to show.
    /// </summary>
    public enum ChartCursor
    {
        Default,
        Standard,
        Button,
        Hand,
        Crosshair,
        Move,
        Scale,
        Text,
        Note,
        Line,
        Rectangle,
        Ellipse,
        HoverLine,
        OtherObject,
        ResizeBand,
        HorizontalSplit,
        VerticalSplit,
        PanningAll,
        PanningHoriz,
        PanningVert,
        Drawing0,
        Drawing2,
        Drawing3,
        Drawing4
    }
}

namespace CybeVio.ChartControl
{
    /// <summary>
    /// What a manipulation (drag, wheel, touch) may do; the All values combine their kind. A
    /// wheel step's ZoomIn / ZoomOut carry the zoom bits, and All leaves out ZoomToRectangle, so a
    /// drag pans.
    /// </summary>
    [Flags]
    public enum ManipulationAllowedActions
    {
        None = 0,
        PanningAxis = 1,
        PanningDate = 2,
        PanningDrawings = 4,
        PanningAll = PanningAxis | PanningDate | PanningDrawings,
        ZoomAxis = 8,
        ZoomDate = 16,
        ZoomAll = ZoomAxis | ZoomDate,
        ZoomIn = ZoomAll | 32,
        ZoomOut = ZoomAll | 64,
        ZoomToRectangle = 128,
        ResizeBands = 256,
        MoveTrade = 512,
        All = PanningAll | ZoomAll | ZoomIn | ZoomOut | ResizeBands | MoveTrade
    }

    /// <summary>
    /// The input that drives a manipulation: buttons, wheels, touch and the modifier keys held.
    /// </summary>
    [Flags]
    public enum ManipulationMode
    {
        None = 0,
        MouseLeftButton = 1,
        Left = MouseLeftButton,
        Right = 2,
        Middle = 4,
        Wheel = 8,
        MouseHorizontalWheel = 16,
        Touch = 32,
        Custom = 64,
        Shift = 128,
        Control = 256,
        Alt = 512
    }

    public enum DrawingObjectStatus
    {
        None,
        NoObject,
        New,
        Creation,
        Creating,
        Drawing,
        PreEditing,
        Editing,
        EditingInteraction,
        Moving,
        Modified,
        Selected,
        SelectedAnother
    }

    public enum ChartDrawLayer
    {
        All,
        Settled,
        Live,
        Pointer
    }

    public enum ChartUserMode
    {
        Normal,
        Select,
        Drawing,
        Panning
    }

    /// <summary>
    /// How profit and loss of the open position shows on the price axis.
    /// </summary>
    public enum ShowPnlMode
    {
        None,
        Amount,
        AmountDay,
        Percent,
        PercentDay,
        OffAxis
    }

    public enum RemainingCandleTimeLocation
    {
        None,
        OnPriceAxis,
        OnTitleBar
    }

    public enum RemainingCandleTimeFlavor
    {
        Value,
        Humanized
    }

    /// <summary>
    /// The line styles the profile keeps pen style and weight for.
    /// </summary>
    public enum ChartStylesType
    {
        MasterSessionLine,
        SecondSessionLine,
        ChartBandLine,
        SecurityLine,
        MajorGridLines,
        MinorGridLines
    }

    public enum ChartBandTitleVisibility
    {
        Off,
        OnlyIndicatorData,
        OnlyIndicatorDataAndOnHover
    }

    public enum ChartScaleMode
    {
        Linear,
        FixedRightEdge
    }

    public enum ChartAxisType
    {
        Manual,
        Custom
    }

    public enum ChartZoomTarget
    {
        None,
        RightSide
    }
}
