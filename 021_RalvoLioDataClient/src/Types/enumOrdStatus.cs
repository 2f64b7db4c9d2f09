/*
 * Order statuses whose values are the codes of one-character status characters, so casting a
 * received char to enumOrdStatus yields the matching member. The Description attributes hold the
 * short display labels, such as "Pend. Cx" for PENDING_CANCEL.
 */
using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// Worked values: NEW is (int)'0', which is 48, PARTIAL_FILLED is 49, and so on up to SUSPENDED
    /// at 57; the letter codes start with PENDING_NEW at 65.
    /// </summary>
    public enum enumOrdStatus
    {
        /// <summary>New</summary>
        [Description("New")]
        NEW = (int)'0',
        [Description("Part. Filled")]
        /// <summary>Partial Filled</summary>        
        PARTIAL_FILLED = (int)'1',
        [Description("Filled")]
        /// <summary>Filled</summary>
        FILLED = (int)'2',
        [Description("Done for Day")]
        /// <summary>Done For Day</summary>
        DONE_FOR_DAY = (int)'3',
        [Description("Cancelled")]
        /// <summary>Canceled</summary>
        CANCELED = (int)'4',
        [Description("Replaced")]
        /// <summary>Replaced</summary>
        REPLACED = (int)'5',
        [Description("Pend. Cx")]
        /// <summary>Pending Cancel(but still executing)</summary>
        PENDING_CANCEL = (int)'6',
        [Description("Stopped")]
        /// <summary>Stopped</summary>
        STOPPED = (int)'7',
        /// <summary>Rejected</summary>
        [Description("Rejected")]
        REJECTED = (int)'8',
        /// <summary>Suspended</summary>
        [Description("Suspended")]
        SUSPENDED = (int)'9',
        /// <summary>Pending New</summary>
        [Description("Pending New")]
        PENDING_NEW = (int)'A',
        /// <summary>Calculated</summary>
        [Description("Calculated")]
        CALCULATED = (int)'B',
        /// <summary>Expired</summary>
        [Description("Expired")]
        EXPIRED = (int)'C',
        /// <summary>Accepted For Bidding</summary>
        [Description("Accepted for Bid")]
        ACCEPTED_FOR_BID = (int)'D',
        /// <summary>Pending Replace</summary>
        [Description("Pending Replace")]
        PENDING_REPLACE = (int)'E',
        /// <summary>
        /// The letters skip 'F', so CONDITION is 71, not the 70 that would follow PENDING_REPLACE
        /// at 69, and QUOTING is 81. Casting an unlisted char such as 'F' still succeeds but gives
        /// a value with no named member.
        /// </summary>
        [Description("Condition")]
        /// <summary>Condition</summary>
        CONDITION = (int)'G',
        /// <summary>Quoting</summary>
        [Description("Quoting")]
        QUOTING = (int)'Q',

    };
}
