namespace caltaVan.UI.Sounds
{
    /// <summary>
    /// Sound cues; SessionManager plays MarketOpen and MarketClose on session changes. The
    /// player names the alarm cues WatchlistHighAlarm and WatchlistLowAlarm.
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
        RiskAlert,
        WatchlistHighAlarm = HiAlarm,
        WatchlistLowAlarm = LoAlarm
    }
}
