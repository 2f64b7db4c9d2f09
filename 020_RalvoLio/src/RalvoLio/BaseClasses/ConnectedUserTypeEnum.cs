/*
 * Lists connected user roles; Unknown is -1, and the remaining values fall in two ranges.
 */
namespace RalvoLio.BaseClasses
{
    public enum ConnectedUserTypeEnum
    {
        Unknown = -1,
        OldSuperUser = 0,
        OldFirmManager = 1,
        OldBranchManager = 2,
        Trader = 3,

        /// <summary>
        /// Values 50, 90 and 99 are kept apart from the codes 0 to 3.
        /// </summary>
        BranchManager = 50,
        FirmManager = 90,
        SuperUser = 99,
    }
}
