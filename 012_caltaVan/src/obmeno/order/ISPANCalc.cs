/*
 * Declares SPAN margin calculation for a client account from DataTables, returning margin info
 * with maintenance and initial margin, plus an async mark-to-market price lookup.
 */
using obmeno.order;
using System.Data;

using System.Threading.Tasks;

namespace obmeno.order {
	public interface ISPANCalc {
		void showOrders(string clientAccId, DataTable upTable, DataTable downTable, DataTable allTable);

		ISPANMarginInfo createSPANMarginInfo(string clientAccId, DataTable portfolioTable, CalculationOption option);

		/// <summary>
		/// Unlike createSPANMarginInfo, also takes upside, downside and all-side tables.
		/// </summary>
		ISPANMarginInfo createWorstSPANMarginInfo(string clientAccId, DataTable portfolioTable, DataTable upsideTable, DataTable downsideTable, DataTable allsideTable, CalculationOption option);

		/// <summary>
		/// The result is nullable, so callers must handle no price.
		/// </summary>
		Task<decimal?> getMarkToMarketPrice(string productId, decimal posQty);
	}

	public interface ISPANMarginInfo {
		decimal getMaintenanceMargin();

		decimal getInitialMargin();

		void showAllRisk();
	}
}
