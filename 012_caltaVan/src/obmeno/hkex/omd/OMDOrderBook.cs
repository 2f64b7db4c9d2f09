/*
 * Per-product book storage made of bid and ask price lists paired with maps from price to
 * quantity; no member of this class reads or writes the private collections.
 */
using lib.util;
using lib.exception;

using System.Collections.Generic;

using obmeno.pricefeed;

namespace obmeno.hkex.omd
{
    public class OMDOrderBook
    {
        public string productCode;
        private List<decimal> bidPrice = new List<decimal>();
        private List<decimal> askPrice = new List<decimal>();
        private Dictionary<decimal, decimal> bidQty = new Dictionary<decimal, decimal>();
        private Dictionary<decimal, decimal> askQty = new Dictionary<decimal, decimal>();
    }
}
