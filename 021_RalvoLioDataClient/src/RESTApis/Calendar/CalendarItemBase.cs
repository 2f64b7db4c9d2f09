/*
 * Abstract base giving every calendar entry a name, ticker and image URL.
 */
namespace RalvoLio.DataClient.RESTApis.Calendar
{
    public abstract class CalendarItemBase
    {
        public string Name { get; set; }
        public string Ticker { get; set; }
        public string ImageUrl { get; set; }
    }
}
