/*
 * Same option position row as RiskOptionPosition with two extra fields, MLegId and LegIndex, that
 * place the position within a multi-leg group.
 */
using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Risk
{
    public class RiskOptionPositionWithMleg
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
        public long MLegId { get; set; }
        public long LegIndex { get; set; }
    }
}
