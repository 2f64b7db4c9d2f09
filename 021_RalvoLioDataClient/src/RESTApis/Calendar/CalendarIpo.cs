/*
 * IPO calendar entry adding exchange, listing date, nullable price range and offer prices,
 * currency, share counts and deal status to the shared name, ticker and image fields.
 */
using System;

namespace RalvoLio.DataClient.RESTApis.Calendar
{
    public class CalendarIpo : CalendarItemBase
    {
        public string Exchange { get; set; }
        public DateOnly Date { get; set; }
        public decimal? PriceMax { get; set; }
        public decimal? PriceMin { get; set; }
        public decimal? PriceOpen { get; set; }
        public decimal? PricePublicOffering { get; set; }
        public string Currency { get; set; }
        public int OfferingShares { get; set; }
        public int SharesOutstanding { get; set; }
        public string DealStatus { get; set; }
    }
}
