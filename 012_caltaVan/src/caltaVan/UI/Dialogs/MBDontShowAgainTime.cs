namespace caltaVan.UI.Dialogs;

// Do not change the ordering of the items below, add them to the end of the enum.
public enum MBDontShowAgainTime
{
    /// <summary>
    /// The stored ordinal picks the duration, so reordering or inserting in the middle would change
    /// saved choices.
    /// </summary>
    OneMin,
    ThreeMin,
    FiveMin,
    TenMin,
    FifteenMin,
    ThirtyMin,
    FortyFiveMin,
    OneHour,
    TwoHour,
    ThreeHour,
    FiveHour,
    EightHour,
    TwelveHour,
    EighteenHour,
    OneDay,
    TwoDay,
    ThreeDay,
    FiveDay,
    OneWeek,
    TwoWeek,
    ThreeWeek,
    OneMonth,
    ThreeMonth,
    SixMonth
}
