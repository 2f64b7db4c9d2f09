/*
 * Extended option position row that adds the underlying symbol and share count, a reviewed status,
 * account equity and exposure, and market prices such as close, bid, ask and last trade. It has no
 * logic, so every value is whatever the filler assigns. Defaults are zero, false, null or
 * DateTime.MinValue.
 */
using BaseUtils.Markets;
using System;
using System.Net.Mail;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Risk.Enums;

namespace RalvoLio.Models.Risk
{
    public class RiskOptionPositionWithMlegMVP
    {
        public long PositionID { get; set; }
        public string Branch { get; set; }
        public string Account { get; set; }
        public string Symbol { get; set; }
        public string TradedSymbol { get; set; }
        public string UnderlyingSymbol { get; set; }
        public FixPositionSide Side { get; set; }
        public decimal Shares { get; set; }
        public DateTime OptExpDate { get; set; }
        public FixPutCall PutCall { get; set; }
        public decimal StrikePrice { get; set; }
        public DateTime CreatedDate { get; set; }
        public long MLegId { get; set; }
        public long LegIndex { get; set; }
        /// <summary>
        /// Review state held as a ReviewedStatusType value.
        /// </summary>
        public ReviewedStatusType ReviewedStatus { get; set; }
        /// <summary>
        /// These account-level figures are repeated on every row belonging to the same account.
        /// </summary>
        public decimal AcctEquity { get; set; }
        public decimal AcctExposure { get; set; }
        public decimal UnderlyingShares { get; set; }



        /// <summary>
        /// Defaults to false, and nothing in this type sets it.
        /// </summary>
        public bool MoreContracts { get; set; }

        public decimal Exposure { get; set; }
        public decimal ClosePrice { get; set; }
        public decimal BidPrice { get; set; }
        public decimal AskPrice { get; set; }
        public decimal LastTradePrice { get; set; }
    }
}
