namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// HiAlarm is the default value, zero. The order dispatcher names Fill OrderFill and Reject Error.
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
        RiskAlertPriorityItems,
        OrderFill = Fill,
        Error = Reject
    }
}
