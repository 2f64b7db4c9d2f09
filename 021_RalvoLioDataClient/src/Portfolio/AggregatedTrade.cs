using System.Collections.Generic;
using System.Linq;
using BaseUtils.Markets;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Portfolio
{
    /// <summary>
    /// The fills of all orders on one instrument and side, added up: the shares filled and their
    /// average price. Each order counts with its latest filled quantity and average price, so a
    /// later update of an order replaces what it gave before.
    /// </summary>
    public class AggregatedTrade : IAggregatedTrade
    {
        private readonly Dictionary<string, (decimal Filled, decimal PriceAvg)> _fillsByOrder = new();

        public AggregatedTrade(IOrder order)
        {
            Symbol = order.Symbol;
            TradedSymbol = order.TradedSymbol ?? order.Symbol;
            Side = order.Side;
            SecurityType = order.SecurityType;
            Key = GenerateKey(TradedSymbol, Side, SecurityType);
            PutCall = order.SecurityType.IsOption() ? order.PutCall : FixPutCall.INVALID;
            StrikePrice = order.SecurityType.IsOption() ? order.PriceStrike : null;
            OptionExpirationDate = order.SecurityType.IsOption() ? order.DTOptExpire : null;
            UpdateFromOrder(order);
        }

        public static string GenerateKey(string symbol, FixSide side, SecurityType securityType)
            => $"{symbol}|{side}|{securityType}";

        public string Key { get; }
        public string Symbol { get; }
        public string TradedSymbol { get; }
        public FixSide Side { get; }
        public SecurityType SecurityType { get; }
        public FixPutCall PutCall { get; }
        public decimal? StrikePrice { get; }
        public DateTime? OptionExpirationDate { get; }
        public decimal Shares { get; private set; }
        public decimal Price { get; private set; }

        /// <summary>
        /// Takes the order's filled quantity (ordered less cancelled less still open) at its
        /// average price; an order is known by its user order id.
        /// </summary>
        public void UpdateFromOrder(IOrder order)
        {
            decimal filled = order.Quantity - order.Cancelled - order.LvsQty;
            _fillsByOrder[order.UserOrdId ?? string.Empty] = (filled, order.PriceAvg);

            Shares = _fillsByOrder.Values.Sum(f => f.Filled);
            Price = Shares == 0 ? 0 : _fillsByOrder.Values.Sum(f => f.Filled * f.PriceAvg) / Shares;
        }
    }
}
