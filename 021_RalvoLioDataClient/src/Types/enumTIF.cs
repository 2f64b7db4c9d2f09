using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    /// <summary> Time in Force (TIF) Enum </summary>

    public enum enumTIF
    {
        /// <summary>
        /// '*' is 42, lower than every other value here.
        /// </summary>
        [Description("Reject")]
        Reject = (int)'*',
        /// <summary>
        /// Day through GTD are the characters '0' to '6', which are 48 to 54.
        /// </summary>
        [Description("Day")]
        /// <summary> Good for day </summary>
        Day = (int)'0',
        [Description("GTC")]
        /// <summary> Good till cancel </summary>
        GTC = (int)'1',
        [Description("OPG")]
        /// <summary> At the opening (OPG)</summary>
        OPG = (int)'2',
        [Description("IOC")]
        /// <summary> Immediate or cancel (IOC)</summary>
        IOC = (int)'3',
        [Description("FOK")]
        /// <summary> Fill or kill (FOK)</summary>
        FOK = (int)'4',
        [Description("GTX")]
        /// <summary> Good till crossing (GTX)</summary>
        GTX = (int)'5',
        [Description("GTD")]
        /// <summary> Good till Data (GTD)</summary>
        GTD = (int)'6',
        /// <summary>
        /// The plus variants use lowercase 'z' (122) and 'y' (121).
        /// </summary>
        [Description("Day+")]
        /// <summary> Day plus </summary>
        Day_Plus = (int)'z',
        [Description("GTC+")]
        /// <summary> GTC plus </summary>
        GTC_Plus = (int)'y'
    };
}
