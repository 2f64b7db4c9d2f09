/*
 * Converts ConnectedUserTypeEnum values between the Old-prefixed members and the current members
 * for super user, firm manager and branch manager. Each switch passes through members already in
 * the target form and sends any member it does not list to Unknown.
 */
namespace RalvoLio.BaseClasses
{
    /// <summary>
    /// Handling Constantly Changing Value
    /// </summary>
    public static class UserTypeUtils
    {
        /// <summary>
        /// Old members map to current ones, and current ones, Trader included, return unchanged;
        /// for example OldFirmManager gives FirmManager.
        /// </summary>
        public static ConnectedUserTypeEnum ValidateConnectedUserTypeEnum(ConnectedUserTypeEnum originalUserType)
        {
            return originalUserType switch
            {
                ConnectedUserTypeEnum.OldSuperUser => ConnectedUserTypeEnum.SuperUser,
                ConnectedUserTypeEnum.OldFirmManager => ConnectedUserTypeEnum.FirmManager,
                ConnectedUserTypeEnum.OldBranchManager => ConnectedUserTypeEnum.BranchManager,
                ConnectedUserTypeEnum.Trader => ConnectedUserTypeEnum.Trader,
                ConnectedUserTypeEnum.BranchManager => ConnectedUserTypeEnum.BranchManager,
                ConnectedUserTypeEnum.FirmManager => ConnectedUserTypeEnum.FirmManager,
                ConnectedUserTypeEnum.SuperUser => ConnectedUserTypeEnum.SuperUser,
                _ => ConnectedUserTypeEnum.Unknown,
            };
        }

        /// <summary>
        /// Current manager and super user members map back to Old members; Trader has no arm here,
        /// so it comes back as Unknown.
        /// </summary>
        public static ConnectedUserTypeEnum ReverseValidateConnectedUserTypeEnum(ConnectedUserTypeEnum originalUserType)
        {
            return originalUserType switch
            {
                ConnectedUserTypeEnum.BranchManager => ConnectedUserTypeEnum.OldBranchManager,
                ConnectedUserTypeEnum.FirmManager => ConnectedUserTypeEnum.OldFirmManager,
                ConnectedUserTypeEnum.SuperUser => ConnectedUserTypeEnum.OldSuperUser,
                ConnectedUserTypeEnum.OldSuperUser => ConnectedUserTypeEnum.OldSuperUser,
                ConnectedUserTypeEnum.OldFirmManager => ConnectedUserTypeEnum.OldFirmManager,
                ConnectedUserTypeEnum.OldBranchManager => ConnectedUserTypeEnum.OldBranchManager,
                _ => ConnectedUserTypeEnum.Unknown,
            };
        }
    }
}
