namespace RalvoLio.Models.Locates.Enums
{
    /// <summary>
    /// Kind of short locate. Travels as its number in the locate JSON ("t"); Unknown is 0, so an
    /// unset type reads as Unknown.
    /// </summary>
    public enum LocateType
    {
        Unknown = 0,
        Locate = 1,
        PreBorrow = 2,
        SingleUse = 3,
        IntraDay = 4,
    }

    /// <summary>
    /// Error of a locate request, taken from the two-digit code at the start of its text
    /// (LocatesShortList.ParseLocateError); a code with no named member is still kept as its
    /// number.
    /// </summary>
    public enum LocateErrorType
    {
        None = 0,
    }

    /// <summary>
    /// What a locate row shows and offers in the locate panels.
    /// </summary>
    public enum LocateViewType
    {
        None = 0,
        Default,
        Undefined,
        Select,
        Request,
        Locate,
        Locating,
        Placing,
        CONFIRM,
        Accept,
        AcceptCancel,
        Cancel,
        Denied,
        Removed,
        OwnBorrow,
        SaleReady,
        ETB,
        Buy,
        Sell,
        WatchList,
    }
}
