/*
 * BulkAccountVolatileData wraps one AccountVolatileData with a flag saying whether to filter
 * accounts with trades. AccountVolatileData is a plain settable record of an account's
 * maintenance, equity and buying-power figures.
 */
namespace RalvoLio.Models.Accounts
{
    public class BulkAccountVolatileData
    {
        /// <summary>
        /// Both values are fixed here, because the properties have no setters.
        /// </summary>
        public BulkAccountVolatileData(AccountVolatileData accountVolatileData, bool filterAcctsWithTrades)
        {
            this.AccountVolatileData = accountVolatileData;
            this.FilterAcctsWithTrades = filterAcctsWithTrades;
        }

        public AccountVolatileData AccountVolatileData { get; }
        public bool FilterAcctsWithTrades { get; }
    }

    public class AccountVolatileData
    {
        public long AccountID { get; set; }
        public string Account { get; set; }
        public decimal AccountMaintenance { get; set; }
        public decimal Equity { get; set; }
        public decimal OpenBP { get; set; }
        public decimal AvailableMarginBP { get; set; }
        public decimal BpMultiplier { get; set; }
        public decimal NightBuyingPower { get; set; }
        public string Notes { get; set; }
        public bool NoBPreturn { get; set; }
    }
}
