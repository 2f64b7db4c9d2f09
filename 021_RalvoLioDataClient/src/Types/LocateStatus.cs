/*
 * Locate states numbered 0 to 17 in declaration order; unlike enumOrdStatus, whose members carry
 * character codes, these values are plain indexes.
 */
namespace RalvoLio.DataClient.Types
{
    public enum LocateStatus
    {
        EasyToBorrow,
        New,
        PartiallyFilled,
        Filled,
        DoneForDay,
        Cancelled,
        Replaced,
        PendingCancel,
        Stopped,
        Rejected,
        Suspended,
        PendingNew,
        Calculated,
        Expired,
        AcceptedForBinding,
        PendingReplace,
        Condition,
        Quoting
    }
}
