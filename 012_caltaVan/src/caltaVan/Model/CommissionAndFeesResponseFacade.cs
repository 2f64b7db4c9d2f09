using RalvoLio.DataClient.Orders;
using RalvoLio.Models.FeesEstimator;

namespace caltaVan.Model
{
    /// <summary>
    /// What an order would cost, from whichever estimator answered: commission, fees and the page
    /// that breaks the cost down (empty when there is none).
    /// </summary>
    public sealed record CommissionAndFeesResponseFacade(decimal Commission, decimal Fees, string TransactionCostAnalysisUrl);

    public static class CommissionAndFeesResponseFacadeExtensions
    {
        public static CommissionAndFeesResponseFacade ToCommissionAndFeesResponseFacade(this CommissionEstimatorResponse response) =>
            response is null
                ? new CommissionAndFeesResponseFacade(0m, 0m, string.Empty)
                : new CommissionAndFeesResponseFacade(response.Commission, response.Fees, response.TransactionCostAnalysisUrl ?? string.Empty);

        /// <summary>No estimate (no token, or the service refused) costs nothing and has no breakdown page.</summary>
        public static CommissionAndFeesResponseFacade ToCommissionAndFeesResponseFacade(this EstimatedFees estimatedFees) =>
            estimatedFees is null
                ? new CommissionAndFeesResponseFacade(0m, 0m, string.Empty)
                : new CommissionAndFeesResponseFacade(estimatedFees.Commission, estimatedFees.Fees, estimatedFees.TransactionCostAnalysisUrl ?? string.Empty);
    }
}
