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
    /// The chart's five font slots; the descriptions are the names shown to the user. The other
    /// names are the slots the drawing code asks for by use: Chart text, Time labels and the Axis
    /// values (set in the monospace axis font).
    /// </summary>
    public enum FontItemType
    {
        [Description("Chart Text")] ChartText = 0,
        [Description("Date/Time Text")] DateTimeText = 1,
        [Description("Axis Text")] AxisText = 2,
        [Description("Symbol Text")] SymbolText = 3,
        [Description("Bold Text")] BoldText = 4,

        Chart = ChartText,
        Time = DateTimeText,
        Axis = AxisText,
        AxisMono = AxisText,
        AxisValue1 = AxisText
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
