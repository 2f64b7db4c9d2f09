/*
 * Security types numbered 0 to 4, with UNKNOWN at 0, so a default enumSecurityType value reads as
 * unknown. Description attributes give the display names, with SHT shown as "Short".
 */
using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    public enum enumSecurityType
    {
        /// <summary>Unknown</summary>
        [Description("Unknown")]
        UNKNOWN = 0,
        /// <summary>Common Stock</summary>
        [Description("Common Stock")]
        CS = 1,
        /// <summary>Option</summary>
        [Description("Option")]
        OPT = 2,
        /// <summary>Multileg</summary>
        [Description("Multileg")]
        MLEG = 3,
        /// <summary>Short list</summary>
        [Description("Short")]
        SHT = 4
    };
}
