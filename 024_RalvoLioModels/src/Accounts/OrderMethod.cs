namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Regular is the default value, zero. DisplayedAlgo (an algo order shown to the market) comes
    /// last, so the earlier values keep their numbers.
    /// </summary>
    public enum OrderMethod
    {
        Regular,
        Hotkey,
        Replacement,
        Locate,
        DisplayedAlgo
    }
}
