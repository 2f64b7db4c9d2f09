namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// HiAlarm is the default value, zero.
    /// </summary>
    public enum SoundEvent
    {
        HiAlarm,
        LoAlarm,
        Fill,
        Reject,
        PartialFill,
        MarketOpen,
        MarketClose,
        RiskAlertPriorityItems
    }
}
