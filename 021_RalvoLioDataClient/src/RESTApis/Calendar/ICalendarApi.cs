using System;
using System.Threading.Tasks;

namespace RalvoLio.DataClient.RESTApis.Calendar
{
    /// <summary>
    /// Api for calendar events;
    /// </summary>
    public interface ICalendarApi
    {
        /// <summary>
        /// Preview earnings for a given date range.
        /// </summary>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <returns>Dictionary keyed by date with the number of earnings events on that date.</returns>
        Task<(bool, System.Collections.Generic.Dictionary<DateOnly, int>)> PreviewEarnings(DateOnly fromDate, DateOnly toDate);

        /// <summary>
        /// Gets all earnings listed for a given date.
        /// </summary>
        /// <param name="date">A specific day</param>
        /// <param name="page">Which page to return. Starts at 0.</param>
        Task<(bool, CalendarEarning[])> Earnings(DateOnly date, int page = 0);

        /// <summary>
        /// Preview splits for a given date range.
        /// </summary>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <returns>Dictionary keyed by date with the number of splits on that date.</returns>
        Task<(bool, System.Collections.Generic.Dictionary<DateOnly, int>)> PreviewSplits(DateOnly fromDate, DateOnly toDate);

        /// <summary>
        /// Gets all the splits for a given day
        /// </summary>
        /// <param name="date">A specific day</param>
        /// <param name="page">Which page to return. Starts at 0.</param>
        Task<(bool, CalendarSplit[])> Splits(DateOnly date, int page = 0);


        /// <summary>
        /// Preview IPOs for a given date range.
        /// </summary>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <returns>Dictionary keyed by date with the number of IPOs on that date.</returns>
        Task<(bool, System.Collections.Generic.Dictionary<DateOnly, int>)> PreviewIPOs(DateOnly fromDate, DateOnly toDate);


        /// <summary>
        /// Get IPOs for a given date.
        /// </summary>
        /// <param name="date">A specific day</param>
        /// <param name="page">Which page to return. Starts at 0.</param>
        Task<(bool, CalendarIpo[])> IPOs(DateOnly date, int page = 0);
    }
}
