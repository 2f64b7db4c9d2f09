/*
 * Holds an account's figures (equity, buying power, leverage, trade counts, margin values) as
 * settable properties. It also serves as IAccount and IAccountInfo: explicit implementations map
 * those interface members onto its own properties, converting decimals to double, uint or byte
 * where the interface types need it. AccountNumber is the JSON "account" field and stores its
 * value in AccountId, so both names read and write one value. AccountComplete pairs an Account
 * with its Position array, and AccountRisk carries trading flags and a margin level.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;

namespace RalvoLio.Models.Accounts
{
    [DebuggerDisplay("Account {AccountNumber}")]
    public class Account : IAccount, IAccountInfo
    {
        public int SortOrder { get; set; } = 0;
        /// <summary>
        /// Reads and writes go through AccountId, so a value deserialized from "account" is also
        /// seen through AccountId and IAccountInfo.Account.
        /// </summary>
        [JsonProperty("account")]
        public string AccountNumber { get => AccountId; set => AccountId = value; }
        [Obsolete]
        public string AccountId { get; set; }
        public string CustomerId { get; set; }
        public AccountType AccountType { get; set; }
        public string AccountStatus { get; set; }
        public int OptionTradingLevel { get; set; }
        public string[] Attributes { get; set; }
        public decimal SODEquity { get; set; }
        public decimal Equity { get; set; }
        public decimal AvailableCashEMS { get; set; }
        public decimal Bp { get; set; }
        public decimal BpDeficit { get; set; }
        public decimal TotalCommissions { get; set; }
        public decimal TotalLocateCosts { get; set; }
        public decimal OvernightBp { get; set; }
        public decimal MaintReq { get; set; }
        public decimal Leverage { get; set; }
        public decimal UsedLeverage { get; set; }
        public int SharesTraded { get; set; }
        public int OptContractsTraded { get; set; }
        public decimal CryptoTraded { get; set; }
        public int OptLevel { get; set; }
        public decimal OptionCashTotalBalance { get; set; }
        /// <summary>
        /// Divides Bp by Leverage, so Bp 40000 with Leverage 4 gives 10000; what a zero Leverage
        /// yields is decided by SafeDiv.
        /// </summary>
        public decimal AvailableCash => BaseUtils.MathUtils.SafeDiv(Bp, Leverage);
        public decimal BpOptions { get; set; }
        public decimal BpCrypto { get; set; }
        public decimal Realized { get; set; }
        public decimal Unrealized { get; set; }
        public decimal MarginRatio { get; set; }
        public decimal MaintenanceDeficit { get; set; }
        public decimal MarginDeficit { get; set; }
        [Obsolete]
        public uint LegacyAccountId { get; set; }

        public uint LegacyBranchId { get; set; }

        [Obsolete]
        public uint LegacyTraderId { get; set; }

        #region Explicit Implementation

        string IAccountInfo.Account => AccountNumber;
        /// <summary>
        /// The three ids come straight from the Legacy properties, with no conversion.
        /// </summary>
        uint IAccount.InternalAccountId => LegacyAccountId;
        uint IAccount.BranchId => LegacyBranchId;
        uint IAccount.TraderId => LegacyTraderId;
        /// <summary>
        /// Always reports true, whatever the account data holds.
        /// </summary>
        bool IAccount.LinkedAccount => true;
        [Obsolete]
        byte IAccountInfo.TrdStat => 0;
        /// <summary>
        /// The decimal-to-uint conversion drops the fraction, so Leverage 2.5 reports 2; a negative
        /// Leverage makes this conversion throw OverflowException.
        /// </summary>
        uint IAccountInfo.BpMultiplier => (uint)Leverage;
        byte IAccountInfo.OptTrading => (byte)OptLevel;
        /// <summary>
        /// These decimal-to-double conversions can lose precision on large or finely scaled values.
        /// </summary>
        double IAccountInfo.BpMargin => (double)Bp;
        double IAccountInfo.Equity => (double)Equity;
        double IAccountInfo.Realized => (double)Realized;
        double IAccountInfo.BOvernight => (double)OvernightBp;
        decimal IAccountInfo.OptionCashTotalBalance => OptionCashTotalBalance;
        /// <summary>
        /// Reading always gives true, and the setter discards whatever is assigned.
        /// </summary>
        bool IAccountInfo.IsBuyingPowerUpdate { get => true; set { } }
        public TimingEnum Timing { get; set; }
        /// <summary>
        /// Fixed, so every Account reports itself as a buying-power-update message.
        /// </summary>
        public MessageType MsgType { get => MessageType.NM_BUYPWRUPD; }
        #endregion

        public uint SymbolCode { get; set; }
        public bool CheckShortList { get; set; }
        public bool IsFutureAccount { get; set; }
    }

    public class AccountComplete
    {
        public Account Account { get; set; }
        public Position[] Positions { get; set; }
    }

    public class AccountRisk
    {
        public bool CanOptionTrade { get; set; }
        public bool CanCryptoTrade { get; set; }
        public decimal MarginLevel { get; set; }
    }
}
