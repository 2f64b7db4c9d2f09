/*
 * Declares, in one part of the portfolio form, two delegate types and a private struct grouping
 * account and profit-and-loss figures into one snapshot.
 */
using System.Collections.Generic;
using caltaVan.Forms;
using RalvoLio.DataClient.Portfolio;

namespace caltaVan.UI.OrdersPositions {
    public partial class PortfolioForm : OnDemandLayoutForm {
        /// <summary>
        /// Signature for a method that takes a list of account entries to load into a combo box.
        /// </summary>
        private delegate void AddAccountToCombobox( List<AccountListEntry> accountsToLoad );
        public delegate void SetSelectedIndex();
        /// <summary>
        /// As a struct, a default snapshot has every figure at zero and IsInitialized false.
        /// </summary>
        private struct PortfolioSnapshot {
            public decimal BuyingPower;
            public decimal DayRealized;
            public decimal DayTotal;
            public decimal DayUnrealized;
            public decimal AccountValue;
            /// <summary>
            /// This ratio is a double, unlike the decimal figures, so combining them needs an
            /// explicit conversion.
            /// </summary>
            public double EquityRatio;
            public decimal EquityExposure;
            public decimal OptionsCashUsed;
            public decimal TotalCommissions;
            public decimal TotalLocateCosts;
            public decimal AvailableCash;
            public decimal SodAccountValue;
            public decimal Realized;
            public decimal Unrealized;
            public decimal AllowedLeverage;
            public decimal UsedLeverage;
            public decimal SharesTraded;
            public decimal TotalMarginReq;
            public decimal MarginDeficit;
            /// <summary>
            /// Being false by default, it separates an unset snapshot from one whose figures are
            /// really zero.
            /// </summary>
            public bool IsInitialized;
        }
    }
}
