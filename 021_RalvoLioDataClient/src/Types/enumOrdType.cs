/*
 * Order types whose values are character codes, e.g. MKT is '1' (49), LMT_on_Close is 'B' (66) and
 * Pegged is 'P' (80); Description attributes hold the display labels.
 */
using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    public enum enumOrdType
    {
        /// <summary>
        /// Invalid is 0, outside the character codes, and is shown as "&lt;No Change&gt;".
        /// </summary>
        [Description("<No Change>")]
        Invalid = 0,
        [Description("MKT")]
        MKT = (int)'1',
        [Description("LMT")]
        LMT = (int)'2',
        [Description("Stop-MKT")]
        Stop_MKT = (int)'3',
        [Description("Stop-LMT")]
        Stop_LMT = (int)'4',
        [Description("MKT on Close")]
        MKT_on_Close = (int)'5',
        [Description("LMT on Close")]
        LMT_on_Close = (int)'B',
        [Description("Range")]
        Range = (int)'9',
        [Description("Pegged")]
        Pegged = (int)'P',
        [Description("MOO")]
        MOO = (int)'s',
        [Description("LOO")]
        LOO = (int)'r',
    };
}
