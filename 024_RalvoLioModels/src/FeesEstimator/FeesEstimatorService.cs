using BaseUtils;
using BaseUtils.RestHelpers;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Login;

namespace RalvoLio.Models.FeesEstimator;

/// <summary>
/// Estimated commission and fees of an order, with the page that breaks the cost down (empty when
/// the service offers none).
/// </summary>
public class EstimatedFees
{
    public decimal Commission { get; set; }
    public decimal Fees { get; set; }
    public string TransactionCostAnalysisUrl { get; set; }
}

/// <summary>
/// Asks the account service what an order would cost in commission and fees.
/// </summary>
public static class FeesEstimatorService
{
    private const string FeesEstimatorApi = "api/accounts/feesestimate";

    /// <summary>
    /// The order is priced at its limit price; a market order at the side it takes: the ask for a
    /// buy, the bid for a sale. Returns null without a token, or when the service refuses.
    /// </summary>
    public static async Task<EstimatedFees?> EstimateFees(DalmeTixToken? token, IBaseOrder order, double bid, double ask)
    {
        ArgumentNullException.ThrowIfNull(order);
        if (token == null)
            return null;

        var parameters = new List<(string Key, object Value)>
        {
            ("symbol", order.TradedSymbol ?? order.Symbol),
            ("side", order.Side.ToString()),
            ("quantity", order.Quantity),
            ("price", EstimatePrice(order, bid, ask)),
            ("route", order.Route),
            ("securityType", order.SecurityType.ToString()),
        };

        var response = await RestHelper.GetAsync<EstimatedFees>(new RestOptions(ApiUrls.AccountsUrl), $"{FeesEstimatorApi}/{order.Account}",
            parameters, token: token.JWTToken).ConfigureAwait(false);
        return response.IsSuccessful ? response.Result : null;
    }

    private static decimal EstimatePrice(IBaseOrder order, double bid, double ask)
    {
        if (order.PriceLMT != 0)
            return order.PriceLMT;

        bool buys = order.Side is FixSide.Buy or FixSide.BuyMinus;
        return (decimal)(buys ? ask : bid);
    }
}
