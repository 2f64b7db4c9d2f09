/*
 * An account as a portfolio view: the IAccount identity fields repeated rather than inherited,
 * then profit and loss, buying power, equity, exposure and leverage figures, and lists of open
 * positions, open orders and order history.
 */
using System.Collections.Generic;

namespace RalvoLio.DataClient.Interfaces
{
    public interface IPortfolioAccount
    {
        string AccountId { get; }
        uint InternalAccountId { get; }
        uint BranchId { get; }
        uint TraderId { get; }
        bool LinkedAccount { get; }

        /// <summary>
        /// TrdStat is a char here but a byte in IAccountInfo.
        /// </summary>
        char TrdStat { get; }
        byte OptTrading { get; }
        double Realized { get; }
        double Unrealized { get; }
        double BOvernight { get; }

        double BuyingPower { get; }
        double SodEquity { get; }
        double Equity { get; }
        int SharesTraded { get; }
        double TotalExposure { get; }

        double DayUnrealized { get; }
        double DayRealized { get; }
        double DayTotal { get; }
        double EquityRatio { get; }
        double AllowedLeverage { get; }
        double UsedLeverage { get; }
        double AvailableCash { get; }
        /// <summary>
        /// These are mutable List instances, so a holder can add or remove entries in place.
        /// </summary>
        List<IPortfolioPosition> OpenPositions { get; }
        List<IPortfolioOrder> OpenOrders { get; }
        List<IPortfolioOrder> OrderHistory { get; }
    }
}
