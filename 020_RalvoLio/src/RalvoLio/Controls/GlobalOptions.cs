/*
 * Holds process-wide colours and display formats as mutable static properties that start from
 * system or fixed values. Drawing code reads them when it paints, and GetNumberFormatString turns
 * a decimal count into a .NET custom numeric format string. Nothing here raises a change event, so
 * setting a property has no visible effect until a window next reads it.
 */
using System.Drawing;

namespace RalvoLio.Controls
{
    /// <summary>
    /// The colours and formats the windows are drawn with. Each is a setting: it starts at a plain
    /// default (the system's window colours; green and red for gains and losses) and whoever
    /// applies the user's preferences sets it, then tells the windows
    /// (ApplicationUtils.GlobalOptionsUpdated).
    /// </summary>
    public static class GlobalOptions
    {
        /// <summary>
        /// The defaults a few windows fall back on whatever the settings hold.
        /// </summary>
        public static class ColorDefaults
        {
            /// <summary>
            /// Expression-bodied, so each read returns the system colour current at that moment,
            /// unlike the property initializers below, which capture their value once when the
            /// class is initialized.
            /// </summary>
            public static Color Panel => SystemColors.Control;
            public static Color TextVeryDisabled => SystemColors.GrayText;
            public static Color GridDropdownListForeColor => SystemColors.WindowText;
        }

        // Window and control colours.
        public static Color PanelsColor { get; set; } = ColorDefaults.Panel;
        /// <summary>
        /// PanelsColor above copies ColorDefaults.Panel once at initialization, so a later change
        /// of system colour alters ColorDefaults.Panel but not PanelsColor.
        /// </summary>
        public static Color PassiveLabelColor { get; set; } = SystemColors.ControlText;
        public static Color ControlForeColor { get; set; } = SystemColors.WindowText;
        public static Color ControlBackColor { get; set; } = SystemColors.Window;
        public static Color ControlForeDisabledColor { get; set; } = SystemColors.GrayText;
        public static Color ControlBackDisabledColor { get; set; } = SystemColors.Control;
        public static Color ControlButtonColor { get; set; } = SystemColors.Control;
        public static Color ControlButtonDisabledColor { get; set; } = SystemColors.Control;
        public static Color BorderColor { get; set; } = SystemColors.ControlDark;
        public static Color ButtonBorderColor { get; set; } = SystemColors.ControlDark;
        public static Color HotTrackForeColor { get; set; } = SystemColors.HotTrack;
        public static Color HotTrackBackColor { get; set; } = SystemColors.ControlLight;
        public static Color ActiveWindowTitleColor { get; set; } = SystemColors.ActiveCaptionText;
        /// <summary>
        /// One of the few fixed colours: by default errors show red text on the ordinary window
        /// background, whatever the system theme.
        /// </summary>
        public static Color ErrorForeColor { get; set; } = Color.Red;
        public static Color ErrorBackColor { get; set; } = SystemColors.Window;
        public static Color TabSelectedBackColor { get; set; } = SystemColors.Window;
        public static Color TabHotTrackBackColor { get; set; } = SystemColors.ControlLight;
        public static Color TabHotTrackForeDisabledColor { get; set; } = SystemColors.GrayText;
        public static Color ScrollBarTrackColor { get; set; } = SystemColors.ScrollBar;
        public static Color ScrollBarThumbColor { get; set; } = SystemColors.ControlDark;
        public static Color ScrollBarIntersectionColor { get; set; } = SystemColors.Control;
        public static Color ScrollBarArrowForeColor { get; set; } = SystemColors.ControlText;
        public static Color ScrollBarArrowBackColor { get; set; } = SystemColors.Control;

        // Grid colours.
        public static Color GridRowColor { get; set; } = SystemColors.Window;
        /// <summary>
        /// Equal to GridRowColor by default, so grids show no alternate-row banding until a setting
        /// changes it.
        /// </summary>
        public static Color GridAlternateRowColor { get; set; } = SystemColors.Window;
        public static Color GridBlankColor { get; set; } = SystemColors.AppWorkspace;
        public static Color GridHeaderBackColor { get; set; } = SystemColors.Control;
        public static Color GridFilterRowBackColor { get; set; } = SystemColors.Window;
        public static Color GridActiveBackColor { get; set; } = SystemColors.Highlight;
        /// <summary>
        /// Highlight pairs with HighlightText below, so the active row keeps the system's selection
        /// contrast.
        /// </summary>
        public static Color ActiveRowBackColor { get; set; } = SystemColors.Highlight;
        public static Color ActiveRowForeColor { get; set; } = SystemColors.HighlightText;

        // Data colours: gains, losses, unchanged, and the rows and positions they mark.
        public static Color PositiveColor { get; set; } = Color.Green;
        /// <summary>
        /// Gains and losses are fixed green and red by default, while unchanged values follow the
        /// ordinary window text colour.
        /// </summary>
        public static Color NegativeColor { get; set; } = Color.Red;
        public static Color NeutralColor { get; set; } = SystemColors.WindowText;
        /// <summary>
        /// All row and position backgrounds default to the plain window colour, so rows look
        /// unmarked until settings give them distinct colours.
        /// </summary>
        public static Color PositiveRowBackColor { get; set; } = SystemColors.Window;
        public static Color NegativeRowBackColor { get; set; } = SystemColors.Window;
        public static Color NeutralRowBackColor { get; set; } = SystemColors.Window;
        public static Color LongPositionBackColor { get; set; } = SystemColors.Window;
        public static Color ShortPositionBackColor { get; set; } = SystemColors.Window;

        // Order button colours.
        public static Color ButtonBuyBackColor { get; set; } = SystemColors.Control;
        /// <summary>
        /// Every order button starts with the standard button colours, so buy, sell, short and the
        /// rest look alike until a setting changes them.
        /// </summary>
        public static Color ButtonBuyForeColor { get; set; } = SystemColors.ControlText;
        public static Color ButtonSellBackColor { get; set; } = SystemColors.Control;
        public static Color ButtonSellForeColor { get; set; } = SystemColors.ControlText;
        public static Color ButtonShortBackColor { get; set; } = SystemColors.Control;
        public static Color ButtonShortForeColor { get; set; } = SystemColors.ControlText;
        public static Color ButtonBuyToCloseBackColor { get; set; } = SystemColors.Control;
        public static Color ButtonBuyToCloseForeColor { get; set; } = SystemColors.ControlText;
        public static Color ButtonPositionBackColor { get; set; } = SystemColors.Control;
        public static Color ButtonPositionForeColor { get; set; } = SystemColors.ControlText;
        public static Color ButtonCancelLastBackColor { get; set; } = SystemColors.Control;
        public static Color ButtonCancelLastForeColor { get; set; } = SystemColors.ControlText;
        public static Color ButtonReplaceLastBackColor { get; set; } = SystemColors.Control;
        public static Color ButtonReplaceLastForeColor { get; set; } = SystemColors.ControlText;

        // Formats.
        public static string FormatStringTime { get; set; } = "HH:mm:ss";
        /// <summary>
        /// Like FormatStringTime above, a .NET custom date format: there 'HH' is the 24-hour clock,
        /// and here the month comes before the day.
        /// </summary>
        public static string FormatOptionExpiration { get; set; } = "MM/dd/yyyy";
        public static int DefaultNumberDecimals { get; set; } = 2;

        /// <summary>
        /// A number with thousands separators and the given count of decimals: 2 gives "#,##0.00",
        /// 0 gives "#,##0".
        /// </summary>
        public static string GetNumberFormatString(int decimals)
        {
            // Appends one '0' per decimal after the point, so 3 gives "#,##0." + "000" =
            // "#,##0.000", which formats 1234.5 as 1,234.500 under the invariant culture; the
            // separators shown follow the formatting culture, and a negative count makes new
            // string(...) throw ArgumentOutOfRangeException.
            return decimals == 0 ? "#,##0" : "#,##0." + new string('0', decimals);
        }
    }
}
