/*
 * Fetches commission and fee estimates over REST by sending the request fields as query parameters
 * to a path for the account. Estimate builds the parameters once, then makes up to three GET calls
 * with a 500 ms pause after each unsuccessful one. It returns the first completed, successful
 * result. Exhausted attempts, a completed but unsuccessful response, or any thrown exception all
 * produce the zero-valued default instead of an error.
 */
using BaseUtils;
using BaseUtils.RestHelpers;

using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;

namespace RalvoLio.DataClient.Orders;

using Logging = BaseUtils.Logging;

public interface IOrderTransactionCommissionEstimatorService
{
    Task<CommissionEstimatorResponse> Estimate(CommissionEstimatorRequest request);
}

public class OrderTransactionCommissionEstimatorService : IOrderTransactionCommissionEstimatorService
{
    private const string FeesEstimatorApi = "api/accounts/commissionreturn";

    private readonly ISecurityTokenProvider _tokenProvider;
    private readonly RestOptions _restOptions;

    /// <summary>
    /// Read on each access, so every attempt uses the provider's current token.
    /// </summary>
    private string Token => _tokenProvider.Jwt;

    public OrderTransactionCommissionEstimatorService(ISecurityTokenProvider tokenProvider)
    {
        ArgumentNullException.ThrowIfNull(tokenProvider);
        _tokenProvider = tokenProvider;
        _restOptions = new RestOptions(ApiUrls.AccountsUrl);
    }

    public async Task<CommissionEstimatorResponse> Estimate(CommissionEstimatorRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);

        try
        {
            var parameters = RequestToParameters(request);

            var retryCount = 0;
            IResponse<CommissionEstimatorResponse>? response = null;
            // Only responses that did not complete are retried. A completed but unsuccessful
            // response ends the loop after one delay. For example, two incomplete responses
            // followed by a success make three calls and return the third result.
            while (response is not { ResponseStatus: ResponseStatus.Completed } && retryCount < 3)
            {
                response = await RestHelper.GetAsync<CommissionEstimatorResponse>(
                    _restOptions,
                    resourcePath: $"{FeesEstimatorApi}/{request.AccountName}",
                    parameters: parameters,
                    stompAuthToken: Token);

                // Each attempt is logged whatever its outcome, so retries show up as repeated
                // entries.
                Logging.Log("CommissionEstimator", "EstimateFees", $"REST Response: {response.ResponseStatus} Status Code: {response.StatusCode}");
                if (response is { ResponseStatus: ResponseStatus.Completed, IsSuccessful: true })
                {
                    return response.Result;
                }

                retryCount++;
                // This delay also runs after the third failed attempt, adding 500 ms before the
                // default is returned.
                await Task.Delay(500);
            }

            return CommissionEstimatorResponse.Default;
        }
        catch (Exception ex)
        {
            BaseUtils.Logging.LogException(ex);
        }

        return CommissionEstimatorResponse.Default;
    }

    /// <summary>
    /// Builds name/value pairs in a fixed order. Enum values go in as objects, so RestHelper
    /// decides how they are formatted. The mlegId pair is added only when the request carries one.
    /// </summary>
    private static List<(string, object)> RequestToParameters(CommissionEstimatorRequest request)
    {
        var parameters = new List<(string, object)>
        {
            ("symbol", request.Instrument),
            ("shares", request.Quantity),
            ("side", request.Side),
            ("price", request.Price),
            ("orderType", request.OrderType),
            ("securityType", request.SecurityType),
            ("route", request.Route),
            ("timeInForce", request.TimeInForce)
        };

        if (request.MlegID.HasValue)
        {
            parameters.Add(("mlegId", request.MlegID));
        }

        return parameters;
    }
}
