/*
 * Turns one trade-history row, given as an object array, into a typed record. The Idx constants
 * fix which slot holds each column, and the row constructor reads every slot through them. It
 * parses dates in an eight-digit year-month-day form, maps one- and two-letter side and trade-type
 * codes onto enums, and folds six fee columns into TotalFees. Unparseable dates and unknown codes
 * become MinValue, None or Undefined rather than throwing.
 */
namespace RalvoLio.Models.Accounts
{
    using System.Diagnostics.CodeAnalysis;
    using RalvoLio.FixAPI.Enums;
    using BaseUtils.RestHelpers;
    using BaseUtils.Markets;
    using System;
    using System.Globalization;

    /// <summary>
    /// Trading history item (similar to trading account dashboard).
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Reviewed.")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Reviewed.")]
    public class TradingHistoryExternal
    {
        #region Row indexes
        /// <summary>
        /// Slots in the source row; the highest is 25, so a row given to the row constructor needs
        /// at least 26 elements or indexing throws.
        /// </summary>
        public const int AccountIdx = 0;
        public const int TradeDateIdx = 1;
        public const int CurrencyIdx = 2;
        public const int AccountTypeIdx = 3;
        public const int SideIdx = 4;
        public const int SymbolIdx = 5;
        public const int QtyIdx = 6;
        public const int PriceIdx = 7;
        public const int ExecTimeIdx = 8;
        public const int CommissionIdx = 9;
        public const int SECFeeIdx = 10;
        public const int Fee1Idx = 11;
        public const int Fee2Idx = 12;
        public const int Fee3Idx = 13;
        public const int Fee4Idx = 14;
        public const int Fee5Idx = 15;
        public const int MlegIdIdx = 16;
        public const int SpreadTypeIdx = 17;
        public const int CancelledIdx = 18;
        public const int NotesIdx = 19;
        public const int TradeTypeIdx = 20;
        public const int SettleDateIdx = 21;
        public const int TradeIdIdx = 22;
        public const int EntryDateIdx = 23;
		public const int GrossAmountIdx = 24;
        public const int NetAmountIdx = 25;
		#endregion

		// ----------------------------------------------------------

		public int TradeId { get; set; }
        public string Account { get; set; }
        public DateTime TradeDate { get; set; }
        public DateTime SettleDate { get; set; }
        public DateTime EntryDate { get; set; }
        public string Currency { get; set; }
		public FixAccountType AccountType { get; set; }
		public FixSide Side { get; set; }
        public SecurityType SecurityType { get; set; }
        public string Symbol { get; set; }
        public double Qty { get; set; }
		public double Price { get; set; }
		public string ExecTime { get; set; }
		public long MLegId { get; set; }
        public int SpreadType { get; set; }
        public double Commission { get; set; }
		public double TotalFees { get; set; }
		public bool Cancelled { get; set; }
		public string Notes { get; set; }
        public double GrossProceeds { get; set; }
        public double NetProceeds { get; set; }

        public TradingHistoryExternal() { }

        /// <summary>
        /// Parses with the exact format and the invariant culture. On failure it returns
        /// defaultValue, or DateTime.MinValue when none is given. DateTimeStyles.None allows no
        /// surrounding whitespace, so a padded value also falls back.
        /// </summary>
        public DateTime SafeDateTimeParse(string value, string format, DateTime? defaultValue = null)
        {
            if (DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None,
                out var result))
            {
                return result;
            }

            return defaultValue ?? DateTime.MinValue;
        }

        /// <summary>
        /// Maps a trade-type code to a security type; any other code, including an empty string,
        /// gives Undefined.
        /// </summary>
        private SecurityType GetSecurityType(string tradeType)
        {
            switch (tradeType)
            {
                case "E": 
                    return SecurityType.Eq;
                case "O":
                    return SecurityType.OptLeg;
                case "Z":
                    return SecurityType.StrOpt;
                case "M":
                    return SecurityType.Spread;
                default:
                    return SecurityType.Undefined;
            }
        }

        public TradingHistoryExternal(Object[] row)
        {
            Account = row[AccountIdx].GetString().Trim();
            // Date columns are passed untrimmed and without a default, so a missing or malformed
            // date becomes DateTime.MinValue.
            TradeDate = SafeDateTimeParse(row[TradeDateIdx].GetString(), "yyyyMMdd");
            SettleDate = SafeDateTimeParse(row[SettleDateIdx].GetString(), "yyyyMMdd");
            EntryDate = SafeDateTimeParse(row[EntryDateIdx].GetString(), "yyyyMMdd");
            ExecTime = row[ExecTimeIdx].GetString().Trim();
            Currency = row[CurrencyIdx].GetString().Trim();
            // Enum.TryParse here is case-sensitive and also accepts numeric strings, so a digit
            // string sets that underlying value even if no named member has it; anything else
            // gives None.
            AccountType = Enum.TryParse(row[AccountTypeIdx].GetString().Trim(), out FixAccountType accType) ? accType : FixAccountType.None;

            // Side codes are trimmed but not upper-cased, so a lower-case b maps to Undefined,
            // unlike the trade type below.
            var side = row[SideIdx].GetString().Trim();
			switch (side)
			{
				case "B":
					Side = FixSide.Buy;
					break;
				case "S":
					Side = FixSide.Sell;
					break;
				case "SS":
					Side = FixSide.SellShort;
					break;
				case "BC":
					Side = FixSide.BuyBack;
					break;

                default:
					Side = FixSide.Undefined;
					break;
			}

            MLegId = row[MlegIdIdx].GetInt64();
            SpreadType = row[SpreadTypeIdx].GetInt();

            // Upper-casing first lets lower-case codes match, so e gives Eq.
            var tradeType = row[TradeTypeIdx].GetString().Trim().ToUpper();

            SecurityType = GetSecurityType(tradeType);
            Symbol = row[SymbolIdx].GetString();
            Qty = row[QtyIdx].GetDouble();
            
            Price = row[PriceIdx].GetDouble();
            ExecTime = row[ExecTimeIdx].GetString();
			Cancelled = row[CancelledIdx].GetBool();

			Commission = row[CommissionIdx].GetDouble();
            // The SEC fee and the five other fee columns are summed as doubles, with Commission
            // kept apart. For example, 0.01 plus 0.02 with the rest zero gives about 0.03, subject
            // to binary rounding.
            TotalFees = row[SECFeeIdx].GetDouble() + row[Fee1Idx].GetDouble() + row[Fee2Idx].GetDouble() + row[Fee3Idx].GetDouble() + row[Fee4Idx].GetDouble() + row[Fee5Idx].GetDouble();

            GrossProceeds = row[GrossAmountIdx].GetDouble();
            NetProceeds = row[NetAmountIdx].GetDouble();

            Notes = row[NotesIdx].GetString();
            TradeId = row[TradeIdIdx].GetInt();
        }
    }
}
