/*
 * Holds a buying-power snapshot for one account as IAccountInfo. It can be built empty or copied
 * from any other IAccountInfo, for example an Account. During the copy, the signed BpMargin is
 * split into a non-negative margin and a deficit. Fields that IAccountInfo does not expose stay at
 * their defaults after the copy.
 */
using System;
using BaseUtils;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;

namespace RalvoLio.Models.Accounts
{
    public class BuyingPowerUpdate : IAccountInfo
    {
        public BuyingPowerUpdate() { }

        /// <summary>
        /// Copies only the IAccountInfo members. AccountStatus, OptionTradingLevel, SharesTraded,
        /// commissions, locate costs and the margin fields therefore stay at zero or null.
        /// </summary>
        public BuyingPowerUpdate(IAccountInfo accountInfo)
        {
            Account = accountInfo.Account;
            TrdStat = accountInfo.TrdStat;
            BpMultiplier = accountInfo.BpMultiplier;
            OptTrading = accountInfo.OptTrading;
            // Splits a signed value into two non-negative parts. A source BpMargin of -500 gives
            // BpMargin 0 and BpDeficit 500, while 1200 gives 1200 and 0.
            BpMargin = System.Math.Max(0, accountInfo.BpMargin);
            BpDeficit = System.Math.Abs(System.Math.Min(0, accountInfo.BpMargin));
            BpEquity = accountInfo.Equity;
            Realized = accountInfo.Realized;
            BOvernight = accountInfo.BOvernight;
            OptionCashTotalBalance = accountInfo.OptionCashTotalBalance;
            // When the source is an Account, this is always true, because that class hard-codes
            // it.
            IsBuyingPowerUpdate = accountInfo.IsBuyingPowerUpdate;
        }

        /// <summary>
        /// Stored in Accno, so both names share one value.
        /// </summary>
        public string Account { get => Accno; set => Accno = value; }
        [Obsolete]
        public string Accno { get; set; }
        [Obsolete]
        public byte TrdStat { get; set; }
        public string AccountStatus { get; set; }
        public int OptionTradingLevel { get; set; }
        public uint BpMultiplier { get; set; }
        [Obsolete]
        public byte OptTrading { get; set; }
        public double BpMargin { get; set; }
        public double BpDeficit { get; set; }
        public double BpEquity { get; set; }
        /// <summary>
        /// The interface's Equity reads BpEquity, which is why the copy constructor writes the
        /// source Equity into BpEquity.
        /// </summary>
        double IAccountInfo.Equity => BpEquity;
        public double Realized { get; set; }
        public double BOvernight { get; set; }
        public bool IsBuyingPowerUpdate { get; set; }
        public int SharesTraded { get; set; }
        public decimal TotalCommissions { get; set; }
        public decimal TotalLocateCosts { get; set; }
        public decimal OptionCashTotalBalance { get; set; }
        /// <summary>
        /// Divides BpMargin by BpMultiplier as doubles and then converts to decimal; BpMargin 8000
        /// with multiplier 4 gives 2000.
        /// </summary>
        public decimal AvailableCash => (decimal)MathUtils.SafeDiv(BpMargin, BpMultiplier);
        public decimal MarginRatio { get; set; }
        public decimal MaintenanceDeficit { get; set; }
        public decimal MarginDeficit { get; set; }

        /// <summary>
        /// Lists every reported field as Name:value pairs. AvailableCash is computed on the spot,
        /// and AccountStatus, OptionTradingLevel and SharesTraded are left out.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(Account)}:{Account}, {nameof(TrdStat)}:{TrdStat}, {nameof(BpMultiplier)}:{BpMultiplier}, {nameof(OptTrading)}:{OptTrading}, " +
                $"{nameof(BpMargin)}:{BpMargin}, {nameof(BpDeficit)}:{BpDeficit}, {nameof(BpEquity)}:{BpEquity}, " +
                $"{nameof(Realized)}:{Realized}, {nameof(BOvernight)}:{BOvernight}, {nameof(IsBuyingPowerUpdate)}:{IsBuyingPowerUpdate}, " +
                $"{nameof(TotalCommissions)}:{TotalCommissions}, {nameof(TotalLocateCosts)}:{TotalLocateCosts}, {nameof(OptionCashTotalBalance)}:{OptionCashTotalBalance}, " +
                $"{nameof(AvailableCash)}:{AvailableCash}, {nameof(MarginRatio)}:{MarginRatio}, {nameof(MaintenanceDeficit)}:{MaintenanceDeficit}, {nameof(MarginDeficit)}:{MarginDeficit}";
        }
    }
}
