using System;
using System.Collections.Generic;

namespace Sessions
{
    /// <summary>
    /// Maps a calendar date at midnight to its closing time in minutes; 0 marks a full holiday and
    /// a positive value a shortened day.
    /// </summary>
    public static class PartialDaysAndHolidaysUSA
    {
        // Partial day are after/pre hours
        static Dictionary<DateTime, int> AllPartialDaysAndHolidays = new Dictionary<DateTime, int>();

        // Return -1 if date is not found
        public static int GetEndingMinutes(DateTime date)
        {
            int res;
            // Lookup uses date.Date, so any time of day on the same calendar date finds the entry;
            // keys must be stored with no time part.
            if (AllPartialDaysAndHolidays.TryGetValue(date.Date, out res) == true)
                return res;
            // -1 means a normal full trading day, which is distinct from 0, a holiday with no
            // trading.
            return -1;
        }

        /// <summary>
        /// Runs once before first use; Dictionary.Add throws on a duplicate date, which would fail
        /// the type initializer and make every later call throw TypeInitializationException.
        /// </summary>
        static PartialDaysAndHolidaysUSA()
        {
            // Found original file at website: http://www.quandl.com/markets/market-holidays

            // Combine this information with other sources for reducedhours:
            // http://www.nyse.com/pdfs/closings.pdf

            // Original file: Date: d-mmm-yy M T W T F S S
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 1, 1), 0);     //1-Jan-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 1, 18), 0);    // 18-Jan-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 2, 15), 0);    //15-Feb-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 4, 2), 0);     //02-Apr-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 5, 31), 0);    //31-May-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 7, 5), 0);     //05-Jul-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 9, 6), 0);     //06-Sep-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 11, 25), 0);   //25-Nov-10 X
            // 775 minutes from midnight is 12 hours 55 minutes, the close used for every shortened
            // day in this table.
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 11, 26), 775); //26-Nov-10 X
            AllPartialDaysAndHolidays.Add(new DateTime(2010, 12, 24), 0);   //24-Dec-10 X

            AllPartialDaysAndHolidays.Add(new DateTime(2011, 1, 17), 0);    //17-Jan-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 2, 21), 0);    //21-Feb-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 4, 22), 0);    //22-Apr-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 5, 30), 0);    //30-May-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 7, 4), 0);     //04-Jul-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 9, 5), 0);     //05-Sep-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 11, 24), 0);   //24-Nov-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 11, 25), 775); //25-Nov-11 X
            AllPartialDaysAndHolidays.Add(new DateTime(2011, 12, 26), 0);    //26-Dec-11 X

            AllPartialDaysAndHolidays.Add(new DateTime(2012, 1, 1), 0);     //1-Jan-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 1, 16), 0);    //16-Jan-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 2, 20), 0);    //20-Feb-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 4, 6), 0);     //06-Apr-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 5, 28), 0);    //28-May-12 X
            // Shortened days are stored before or after their holiday within a year; insertion
            // order does not matter for lookup, only that each date appears once.
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 7, 3), 775);     //03-Jul-12 - X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 7, 4), 0);     //04-Jul-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 9, 3), 0);     //03-Sep-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 10, 29), 0);   //29-Oct-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 10, 30), 0);   //30-Oct-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 11, 22), 0);   //22-Nov-12 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 11, 23), 775); //23-Nov-12 - X
            // The trailing "-1" in the note is not the stored value; the entry holds 775, a
            // shortened day.
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 12, 24), 775); //24-Dec-12 -1 X
            AllPartialDaysAndHolidays.Add(new DateTime(2012, 12, 25), 0);    //25-Dec-12 X

            AllPartialDaysAndHolidays.Add(new DateTime(2013, 1, 1), 0);     //1-Jan-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 1, 21), 0);    //21-Jan-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 2, 18), 0);    //18-Feb-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 3, 29), 0);    //29-Mar-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 5, 27), 0);    //27-May-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 7, 3), 775);     //03-Jul-13 - X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 7, 4), 0);     //04-Jul-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 9, 2), 0);     //02-Sep-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 11, 28), 0);   //28-Nov-13 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 11, 29), 775); //29-Nov-13 - X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 12, 24), 775); //24-Dec-13 -1 X
            AllPartialDaysAndHolidays.Add(new DateTime(2013, 12, 25), 0);   //25-Dec-13 X

            AllPartialDaysAndHolidays.Add(new DateTime(2014, 1, 1), 0);     //1-Jan-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 1, 20), 0);    //20-Jan-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 2, 17), 0);    //17-Feb-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 4, 18), 0);    //18-Apr-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 5, 26), 0);    //26-May-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 7, 3), 775);     //03-Jul-14 - X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 7, 4), 0);     //04-Jul-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 9, 1), 0);     //01-Sep-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 11, 27), 0);   //27-Nov-14 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 11, 28), 775); //28-Nov-14 - X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 12, 24), 775); //24-Dec-14 -1 X
            AllPartialDaysAndHolidays.Add(new DateTime(2014, 12, 25), 0);   //25-Dec-14 X

            AllPartialDaysAndHolidays.Add(new DateTime(2015, 1, 1), 0);     //1-Jan-15 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 1, 19), 0);    //19-Jan-15 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 2, 16), 0);    //16-Feb-15 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 4, 3), 0);     //03-Apr-15 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 5, 25), 0);    //25-May-15 X
            // Stored as 0, so this date reads as a full holiday rather than a shortened day.
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 7, 3), 0);     //03-Jul-15 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 9, 7), 0);     //07-Sep-15 X
            // Entries within a year need not be in date order; this one precedes its holiday
            // below.
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 11, 27), 775); //27-Nov-15 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 11, 26), 0);   //26-Nov-15 X
            // This date is stored as a holiday with 0 minutes, even though it falls outside the
            // usual holiday pattern of the year.
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 11, 17), 0);   //17-Nov-15 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 12, 24), 775); //24-Dec-15 -1 X
            AllPartialDaysAndHolidays.Add(new DateTime(2015, 12, 25), 0);   //25-Dec-15 X

            AllPartialDaysAndHolidays.Add(new DateTime(2016, 1, 1), 0);     //1-Jan-16 X
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 1, 18), 0);    //18-Jan-16 X
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 2, 15), 0);    //15-Feb-16 X
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 3, 25), 0);    //25-Mar-16 - "Good Friday - NYSE closed for normal trading session. options close at 1:15PM ET" - https://www.cboe.com/publish/trading_hours/TradingHoursHolidaySchedule.pdf
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 5, 30), 0);    //30-May-16 X
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 7, 4), 0);     //04-Jul-16 X
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 9, 5), 0);     //05-Sep-16 X
            // Each of these dates is a separate key, so the two days before the holiday both read
            // as closed.
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 11, 22), 0);   //22-Nov-16 X
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 11, 23), 0);   //23-Nov-16 - No ETH or OTC trading - https://www.cboe.org/publish/TradingHours/TH-th2016.pdf
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 11, 24), 0);    //24-Nov-16 - closed for Thanks giving Day - https://www.cboe.com/publish/trading_hours/TradingHoursHolidaySchedule.pdf
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 11, 25), 775); //25-Nov-16 X
            AllPartialDaysAndHolidays.Add(new DateTime(2016, 12, 26), 0);   //26-Dec-16 X

            AllPartialDaysAndHolidays.Add(new DateTime(2017, 1, 2), 0);     //02-Jan-17 X
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 1, 16), 0);    //16-Jan-17 X
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 2, 20), 0);    //20-Feb-17 X
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 2, 27), 0);    //27-Feb-17 X
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 4, 14), 0);    //14-Apr-17 X
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 5, 29), 0);   //29-May-17 Memorial day observed
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 7, 4), 0); //04-Jul-17
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 7, 3), 775); //03-Jul-17
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 9, 4), 0);     //04-Sep-17 X
            // 775 is stored here even though the note gives a different close; callers get 775.
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 11, 24), 775); //24-Nov-17 - "Open @ 9:30AM ET Close @ 1:00PM ET" -  http://www.cboe.org/publish/TradingHours/TH-th2017.pdf
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 11, 23), 0); //23-Nov-17 - No ETH or OTC trading - http://www.cboe.org/publish/TradingHours/TH-th2017.pdf
            AllPartialDaysAndHolidays.Add(new DateTime(2017, 12, 25), 0);   //25-Dec-17 X
        }
    }
}
