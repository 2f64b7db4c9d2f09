/*
 * Data holder for one instrument's fundamentals as returned by the fundamentals REST endpoint,
 * plus a local timestamp of when it was fetched; it has no behaviour of its own.
 */
using System;
using System.Text.Json.Serialization;

namespace RalvoLio.DataClient.Fundamentals {
    public class InstrumentFundamentalsModel {
        /// <summary>
        /// Excluded from System.Text.Json serialization, so the server never fills it;
        /// FundamentalsRestService sets it to local DateTime.Now after a successful response.
        /// </summary>
        [JsonIgnore]
        public DateTime? UpdatedOn {get;set;}
        
        /// <summary>
        /// The string properties are declared non-nullable but nothing here assigns them, so any
        /// field absent from the payload stays null; check before dereferencing.
        /// </summary>
        public string Ets { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public string Sector { get; set; }
        public string Industry { get; set; }
        public string Domicile { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public string Website { get; set; }
        /// <summary>
        /// Value-type properties default to 0 when the payload omits them, so a zero cannot be told
        /// apart from a missing value.
        /// </summary>
        public long MarketCap { get; set; }
        public long SharesOutstanding { get; set; }
        public long SharesFloat { get; set; }
        public decimal FloatPercentage { get; set; }
        public decimal Eps { get; set; }
        /// <summary>
        /// ShortInterest is an int while the other share counts are long, so values above
        /// int.MaxValue cannot be held here.
        /// </summary>
        public int ShortInterest { get; set; }
        public decimal ShortInterestRatio { get; set; }
        public decimal PercentOwnedByInstitution { get; set; }
        public decimal PercentOwnedByInsider { get; set; }
        public decimal DividendRate { get; set; }
        public decimal DividendYield { get; set; }
        public decimal AverageDailyVolume10 { get; set; }
        public decimal AverageDailyVolume20 { get; set; }
        public decimal AverageDailyVolume30 { get; set; }
        public decimal AverageDailyVolume50 { get; set; }
        public string IssueType { get; set; }
        public decimal Alpha { get; set; }
        public decimal R2 { get; set; }
        public long Revenue { get; set; }
        public decimal Revenue3Years { get; set; }
        public decimal Revenue5Years { get; set; }
        public decimal RevenuePerShare { get; set; }
        public decimal QuickRatio { get; set; }
        public decimal ReturnOnEquity { get; set; }
        public decimal ReturnOnCapital { get; set; }
        public decimal ReturnOnAssets { get; set; }
        public decimal PeRatio { get; set; }
        public decimal PriceToSales { get; set; }
        public decimal PriceToBook { get; set; }
        public decimal PriceToTangibleBook { get; set; }
        public decimal PriceToCashFlow { get; set; }
        public decimal PriceToFreeCash { get; set; }
        public decimal GrossMargin { get; set; }
        public decimal EbitMargin { get; set; }
        public decimal EbitdaMargin { get; set; }
        public decimal ForwardDividendYield { get; set; }
        public decimal TrailingDividendYield { get; set; }
        public decimal Week52High { get; set; }
        public decimal Week52Low { get; set; }
        public decimal Intraday1MinVolume { get; set; }
        public decimal Intraday2MinVolume { get; set; }
        public decimal Intraday3MinVolume { get; set; }
        public decimal Intraday5MinVolume { get; set; }
        public decimal Intraday10MinVolume { get; set; }
        public decimal Intraday1MinPercent { get; set; }
        public decimal Intraday2MinPercent { get; set; }
        public decimal Intraday3MinPercent { get; set; }
        public decimal Intraday5MinPercent { get; set; }
        public decimal Intraday10MinPercent { get; set; }
    }
}
