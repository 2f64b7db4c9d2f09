/*
 * Flat row describing one option position of an account: symbols, side, share count, expiry, put
 * or call, strike and creation time. It has no logic.
 */
using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Risk
{
    public class RiskOptionPosition
    {
        public long PositionID { get; set; }
        public string Branch { get; set; }
        public string Account { get; set; }
        public string Symbol { get; set; }
        public string TradedSymbol { get; set; }
        public FixPositionSide Side { get; set; }
        public decimal Shares { get; set; }
        public DateTime OptExpDate { get; set; }
        public FixPutCall PutCall { get; set; }
        public decimal StrikePrice { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
