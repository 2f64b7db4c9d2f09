/*
 * Mutable carrier for one requested change to an account position, implementing IEditPosition.
 * Action says what kind of change is asked for, and the other properties describe the position
 * itself: ids, symbols, share counts, prices, realized amount and the option fields. It holds no
 * logic, so any checks on consistency between fields are left to whoever consumes it.
 */
using BaseUtils.Markets;
using System;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.OldFixXml.Enums;
using RalvoLio.Models.Risk.Interfaces;

namespace RalvoLio.Models.Risk
{
    public class EditPosition : IEditPosition
    {
        public RequestActionType Action { get; set; }
        public long PositionId { get; set; }
        public long AccountId { get; set; }
        public string AccountName { get; set; }
        public SecurityType SecurityType { get; set; }
        public string TradedSymbol { get; set; }
        public string Symbol { get; set; }
        public decimal Shares { get; set; }
        public decimal SharesIn { get; set; }
        public decimal SharesOut { get; set; }
        public decimal OpenPrice { get; set; }
        public decimal ClosePrice { get; set; }
        public decimal PriceAvg { get; set; }
        public decimal Realized { get; set; }
        public FixAccountType AccountType { get; set; }
        public DayOvernightEnum DayOvr { get; set; }
        public FixPositionSide Side { get; set; }
        /// <summary>
        /// OptExpiration, StrikePrice and PutCall describe an option contract and keep their
        /// default values when the position is not an option.
        /// </summary>
        public DateTime OptExpiration { get; set; }
        public decimal StrikePrice { get; set; }
        public FixPutCall PutCall { get; set; }
    }
}
