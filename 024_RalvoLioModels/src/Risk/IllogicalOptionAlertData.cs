/*
 * Snapshot of an option order whose price is flagged against the current bid, midpoint and ask,
 * with the order's distance from the midpoint in absolute and percent-of-spread terms.
 * UpdateAndKeepCount lets one instance absorb repeated alerts: the latest quote and price fields
 * replace the old ones while contract counts build up.
 */
using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Risk
{
    public class IllogicalOptionAlertData
    {
        public IllogicalOptionAlertData()
        {
        }

        public IllogicalOptionAlertData(long orderID, FixOrderType type, FixSide side, decimal priceAvg, decimal bid, decimal midpoint, decimal ask, decimal pctSpreadFromMid, decimal priceFromMid, decimal contracts)
        {
            OrderID = orderID;
            Type = type;
            Side = side;
            PriceAvg = priceAvg;
            Bid = bid;
            Midpoint = midpoint;
            Ask = ask;
            PctSpreadFromMid = pctSpreadFromMid;
            PriceFromMid = priceFromMid;
            Contracts = contracts;
        }


        public long OrderID { get; set; }
        public FixOrderType Type { get; set; }
        public FixSide Side { get; set; }
        public decimal PriceAvg { get; set; }
        public decimal Bid { get; set; }
        public decimal Midpoint { get; set; }
        public decimal Ask { get; set; }
        public decimal PctSpreadFromMid { get; set; }
        public decimal PriceFromMid { get; set; }
        public decimal Contracts { get; set; }


        /// <summary>
        /// Overwrites every field with the incoming values except Contracts, which is added to. For
        /// example, 5 contracts held and an update carrying 3 gives 8, with the bid, ask, price and
        /// the other fields taken from the update. A null data throws on the first read.
        /// </summary>
        public void UpdateAndKeepCount(IllogicalOptionAlertData data)
        {
            OrderID = data.OrderID;
            Type = data.Type;
            Side = data.Side;
            PriceAvg = data.PriceAvg;
            Bid = data.Bid;
            Midpoint = data.Midpoint;
            Ask = data.Ask;
            PctSpreadFromMid = data.PctSpreadFromMid;
            PriceFromMid = data.PriceFromMid;
            Contracts += data.Contracts;
        }
    }
}
