/*
 * Holds one grid row of aggregated-trade data. Each column property carries a ColumnDefinition
 * attribute that sets its header, width, alignment and format. Apply copies an IAggregatedTrade
 * into these properties and keeps the trade and its Key as references.
 */
using System;
using BaseUtils.Markets;
using caltaVan.Core;
using caltaVan.Core.Columns;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.PortfolioWatch.Models
{
    public sealed class AggregatedTradeDataRow
    {
        /// <summary>
        /// Uses the .NET custom format with separate positive and negative sections, giving
        /// thousands separators and three decimals: 1234.5 shows as 1,234.500 and -2 shows as
        /// -2.000.
        /// </summary>
        private const string PriceFormat = "#,##0.000;-#,##0.000";
        private const string QuantityFormat = "#,##0.000;-#,##0.000";

        // Columns
        [ColumnDefinition("Symbol", Width = 90, ColumnType = ColumnType.Symbol, FixedPosition = FixedPosition.Left)]
        public string Symbol { get; private set; }
        [ColumnDefinition("Traded Symbol", Width = 90)]
        public string TradedSymbol { get; private set; }
        [ColumnDefinition("Side", Width = 50, ColumnType = ColumnType.Enum)]
        public FixSide Side { get; private set; }
        [ColumnDefinition("Shares", Width = 70, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
        public decimal Shares { get; private set; }
        [ColumnDefinition("Avg. Price", Width = 80, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
        public decimal Price { get; private set; }
        [ColumnDefinition("Security Type", Width = 70, ColumnType = ColumnType.Enum)]
        public SecurityType SecurityType { get; private set; }
        [ColumnDefinition("P/C", Width = 40, ColumnType = ColumnType.Enum)]
        public FixPutCall? PutCall { get; private set; }
        [ColumnDefinition("Strike Price", Width = 70, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
        public decimal? StrikePrice { get; private set; }
        [ColumnDefinition("Opt. Exp. Date", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "d")]
        public DateTime? OptionExpirationDate { get; private set; }

        // Reference
        public string Key { get; private set; }
        /// <summary>
        /// This is the trade last passed to Apply. Apply also replaces it, together with Key, on
        /// every call.
        /// </summary>
        public IAggregatedTrade Source { get; private set; }

        /// <summary>
        /// Overwrites every property from the trade, so one row instance can be refreshed in place.
        /// Because the setters are private, this is the only way the row changes.
        /// </summary>
        public void Apply(IAggregatedTrade trade)
        {
            Source = trade;
            Key = trade.Key;
            Symbol = trade.Symbol;
            TradedSymbol = trade.TradedSymbol;
            Side = trade.Side;
            Shares = trade.Shares;
            Price = trade.Price;
            SecurityType = trade.SecurityType;
            // PutCall is nullable, and INVALID is passed to NullIfDefault as the value that counts
            // as absent.
            PutCall = trade.PutCall.NullIfDefault(FixPutCall.INVALID);
            StrikePrice = trade.StrikePrice;
            OptionExpirationDate = trade.OptionExpirationDate;
        }
    }
}
