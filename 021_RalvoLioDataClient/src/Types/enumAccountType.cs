using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// Values 0 to 3 are explicit; Description supplies the display text.
    /// </summary>
    public enum enumAccountType
    {
        /// <summary>
        /// Unknown type
        /// </summary>
        [Description("Unknown")]
        UNKNOWN = 0,

        /// <summary>
        /// Margin type
        /// </summary>
        [Description("Margin")]
        MARGIN = 1,

        /// <summary>
        /// Short type.
        /// </summary>
        [Description("Short")]
        SHORT = 2,

        /// <summary>
        /// Cash type
        /// </summary>
        [Description("Cash")]
        CASH = 3
    };
}
