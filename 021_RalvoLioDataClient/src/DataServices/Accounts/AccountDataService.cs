using System.Threading.Tasks;
using DynamicData.Kernel;
using RalvoLio.DataClient.RESTApis.Account;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.DataServices.Accounts;

/// <summary>
/// Account figures the windows ask for on demand (the ticket's margin requirements).
/// </summary>
public interface IAccountDataService
{
    /// <summary>
    /// The margin requirements of a symbol for an account, or none when the accounts service
    /// gives none.
    /// </summary>
    Task<Optional<MarginRequirements>> GetMarginRequirementsPlatformView(string account, string symbol);
}

/// <summary>
/// Reads the account figures through the accounts REST API.
/// </summary>
public class AccountDataService(AccountApi accountApi) : IAccountDataService
{
    public async Task<Optional<MarginRequirements>> GetMarginRequirementsPlatformView(string account, string symbol)
    {
        var margin = await accountApi.GetMarginRequirements(symbol, account).ConfigureAwait(false);
        return margin is null
            ? Optional<MarginRequirements>.None
            : new MarginRequirements(margin.ShortPrice, margin.LongPrice, margin.ShortPercentage, margin.LongPercentage,
                                     margin.ShortMaxTradableShares, margin.LongMaxTradableShares, margin.Volume);
    }
}
