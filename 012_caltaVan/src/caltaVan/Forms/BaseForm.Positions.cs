using System;
using System.Linq;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>
        /// The average price of the open position the current account holds in the window's
        /// symbol (its aggregated row); 0 with no account, symbol or open position.
        /// </summary>
        protected decimal CurrentPositionAverage()
        {
            var symbol = CurrentSymbol;
            var account = ServicesUtils.ServiceForView<IPortfolioAccountProvider>().CurrentAccount;
            if (account == null || string.IsNullOrEmpty(symbol)) return 0m;

            return account.FlatAggregatedPositions.Items
                .FirstOrDefault(position => position.IsOpen() && string.Equals(position.TradedSym, symbol, StringComparison.OrdinalIgnoreCase))
                ?.PriceAvg ?? 0m;
        }
    }
}
