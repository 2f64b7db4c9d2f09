/*
 * Holds a market's name plus open and close times that are fixed at construction, and a state
 * string that can be changed. Only Name and MarketState carry field ids, so they are the two
 * bindable fields. OpenTime and CloseTime are plain read-only values.
 */
using System;
using Dapfor.Net.Data;

namespace obmeno.common.DapforBusinessData
{
    public class Market
    {
        public const string FieldMarketName = "MarketName";
        public const string FieldMarketState = "MarketState";

        private readonly DateTime _closeTime;
        private readonly string _name;
        private readonly DateTime _openTime;
        private string _marketState;

        public Market(string name, DateTime openTime, DateTime closeTime, string marketState)
        {
            _name = name;
            _openTime = openTime;
            _closeTime = closeTime;
            _marketState = marketState;
        }


        [FieldAttribute(FieldMarketName)]
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Open time
        /// </summary>
        public DateTime OpenTime
        {
            get { return _openTime; }
        }

        /// <summary>
        /// Close Time
        /// </summary>
        public DateTime CloseTime
        {
            get { return _closeTime; }
        }

        [FieldAttribute(FieldMarketState)]
        public string MarketState
        {
            get { return _marketState; }
            // The setter has no equality check and raises no notification, so a display reading
            // MarketState sees a new value only when it reads again.
            set { _marketState = value; }
        }
    }
}
