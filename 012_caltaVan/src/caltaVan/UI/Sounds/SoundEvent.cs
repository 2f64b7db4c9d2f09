namespace caltaVan.UI.Sounds
{
    /// <summary>
    /// Sound cues; SessionManager plays MarketOpen and MarketClose on session changes.
    /// </summary>
    public enum SoundEvent
    {
        HiAlarm,
        LoAlarm,
        Fill,
        Reject,
        PartialFill,
        MarketOpen,
        MarketClose
    }
}
