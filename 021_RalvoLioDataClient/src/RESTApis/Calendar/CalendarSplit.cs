namespace RalvoLio.DataClient.RESTApis.Calendar
{
    /// <summary>
    /// A stock split on the calendar.
    /// </summary>
    public class CalendarSplit : CalendarItemBase
    {
    }
}
