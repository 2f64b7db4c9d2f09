using System;
using System.ComponentModel;

namespace CybeVio.ChartControl.ChartRenderer
{
    [Flags]
    public enum ChartFontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2
    }

    public enum ChartStringFormat
    {
        GenericDefault,
        GenericTypographic,
        NoWrap,
        NoClip,
        Center,
        Middle,
        Right,
        VerticalMiddle,
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        TitleFormat,
        TitleFormatCenterVertical,
        SymbolFormat,
        OrdersFormat,
        SignalsFormat,
        SideIndicatorFormat
    }

    [Flags]
    public enum ChartTextFormatFlags
    {
        Default = 0,
        HorizontalCenter = 1,
        Right = 2,
        VerticalCenter = 4,
        Bottom = 8
    }

    public enum ChartImageAsset
    {
        EntryTick,
        ExitTick,
        EntryArrow,
        ExitArrow,
        EntryArrowTriangle,
        ExitArrowTriangle,
        LongArrow,
        ShortArrow
    }

    /// <summary>
    /// The chart's font slots; the descriptions are the names shown to the user.
    /// </summary>
    public enum FontItemType
    {
        [Description("Chart Text")] ChartText,
        [Description("Date/Time Text")] DateTimeText,
        [Description("Axis Text")] AxisText,
        [Description("Symbol Text")] SymbolText,
        [Description("Bold Text")] BoldText,
        [Description("Axis Value")] AxisValue1,
        [Description("Axis")] Axis,
        [Description("Axis Mono")] AxisMono,
        [Description("Chart")] Chart,
        [Description("Time")] Time
    }
}

namespace CybeVio
{
    public enum PenStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        Dash11,
        SmallDots
    }
}
