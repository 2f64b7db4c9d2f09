namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Regular is the default value, zero.
    /// </summary>
    public enum OrderMethod
    {
        Regular,
        Hotkey,
        Replacement,
        Locate
    }
}
