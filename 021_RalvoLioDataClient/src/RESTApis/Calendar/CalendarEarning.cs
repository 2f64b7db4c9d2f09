/*
 * Earnings calendar entry adding estimated and actual EPS as text, the reporting period and year,
 * and a report date and time.
 */
using System;

namespace RalvoLio.DataClient.RESTApis.Calendar
{
    public class CalendarEarning : CalendarItemBase
    {
        public string EstimateEps { get; set; }
        public string ActualEps { get; set; }
        public string Period { get; set; }
        public int PeriodYear { get; set; }
        public DateOnly Date { get; set; }
        public TimeOnly Time { get; set; }
    }
}
