namespace Sessions
{
    /// <summary>
    /// The phase of the trading day: before the regular session, in it, after it, and once the
    /// after-hours session has ended. The name declared first is the one shown (the Clock's
    /// "PreMarket", "SessionStart", "Closed").
    /// </summary>
    public enum SessionType
    {
        None = 0,
        PreMarket = 1,
        PreSession = PreMarket,
        Pre = PreMarket,
        SessionStart = 2,
        RTH = SessionStart,
        PostMarket = 3,
        PostSessionStart = PostMarket,
        Closed = 4,
        PostSessionEnded = Closed,
        // Days and phases the charts tell apart when they count down to the next bar.
        Contingency = 5,
        Overnight = 6,
        OutsideRTH = 7,
        UnsafeForChart = 8,
        Holiday = 9,
        NonBusinessDay = 10,
        ShortBusinessDay = 11,
        // Named by the chart countdown's hide list; the session manager's regular session is
        // SessionStart, for which the countdown is drawn.
        Regular = 12,
    }

    /// <summary>
    /// The length unit of a chart bar or a session calculation. The names the charts use for the
    /// same unit ("Daily", "Min", the "...Count..." forms of the chart settings) share its value.
    /// </summary>
    public enum Period
    {
        none = 0,
        Tick = 1,
        TAS = Tick,
        TicksCountNone = Tick,
        Second = 2,
        Seconds = Second,
        Sec = Second,
        MinuteCountSeconds = Second,
        Minute = 3,
        Minutes = Minute,
        Min = Minute,
        MINUTES = Minute,
        MinuteCountMinutes = Minute,
        Hour = 4,
        Day = 5,
        Daily = Day,
        Days = Day,
        DailyCountNone = Day,
        Everyday = Day,
        Week = 6,
        WeeklyCountNone = Week,
        Month = 7,
        Monthly = Month,
        MonthlyCountNone = Month,
    }
}
