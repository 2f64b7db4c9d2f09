/*
 * Holds one row of halt state for a symbol on a data feed, with DisplayName attributes giving
 * readable column headings wherever the properties are shown through System.ComponentModel
 * binding.
 */
using BaseUtils.MarketData;
using System;
using System.ComponentModel;

namespace caltaVan.UI.Halts
{
    public class HaltStateEntry
    {
        [DisplayName("UTC DateTime")]
        public DateTime UtcDateTime { get; set; }
        public DataFeedType Feed { get; set; }
        public string Symbol { get; set; }
        public string Status { get; set; }
        public string Reason { get; set; }
        [DisplayName("Halt Count")]
        public int HaltCount { get; set; }
        [DisplayName("Last Price")]
        public decimal LastPrice { get; set; }
        [DisplayName("Last Trade Size")]
        public decimal LastTradeSize { get; set; }
        [DisplayName("Current Known Volume")]
        public decimal CurrentKnownVolume { get; set; }
        /// <summary>
        /// Internal rather than public, so binding that lists only public properties leaves this
        /// timestamp out of the shown columns.
        /// </summary>
        internal DateTime LastUpdated { get; set; }
    }
}
