namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Regular is the default value, zero. Where an order comes from (hot key, ticket, API, ...) or
    /// what kind it is (displayed or reserved algo, dark); the later names follow on, so the earlier
    /// values keep their numbers.
    /// </summary>
    public enum OrderMethod
    {
        Regular,
        Hotkey,
        Replacement,
        Locate,
        DisplayedAlgo,
        ReservedAlgo,
        DarkLite,
        Manual,
        OrderTicket,
        API,
        REST,
        SignalR,
        Undefined
    }
}
