/*
 * Read-only account balances and limits: buying power multiplier and margin, equity, realized,
 * overnight, option cash, commissions and locate costs. Only IsBuyingPowerUpdate has a setter, and
 * TrdStat and OptTrading are Obsolete.
 */
using System;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IAccountInfo
    {
        string Account { get; }
        [Obsolete]
        byte TrdStat { get; }
        uint BpMultiplier { get; }
        [Obsolete()]
        byte OptTrading { get; }
        double BpMargin { get; }
        double Equity { get; }
        double Realized { get; }
        double BOvernight { get; }
        decimal OptionCashTotalBalance { get; }
        bool IsBuyingPowerUpdate { get; set; }
        decimal TotalCommissions { get; }
        decimal TotalLocateCosts { get; }
    }
}
