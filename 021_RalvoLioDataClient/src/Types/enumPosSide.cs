/*
 * Position sides as character codes: UNKNOWN is '0' (48), Long is '1' (49) and Short is '5' (53).
 */
using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    public enum enumPosSide
    {
        [Description("Unknown")]
        UNKNOWN = (int)'0',
        /// <summary>Long</summary>
        [Description("Long")]
        Long = (int)'1',
        /// <summary>Short</summary>
        [Description("Short")]
        Short = (int)'5'
    };
}
