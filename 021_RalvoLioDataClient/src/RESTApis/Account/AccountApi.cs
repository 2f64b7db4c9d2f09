/*
 * Fetches accounts, routes, positions, orders, multi-leg definitions, margin and short-locate data
 * for the client, and sends order and locate actions to the accounts service. Most read and order
 * calls first check SubscriptionManager.DisableRest; when it is set they invoke a named SignalR
 * hub method through SignalRAccountsManager.FireWhenConnected, otherwise they call the REST
 * endpoint at ApiUrls.AccountsUrl with a bearer token from SecurityTokenProvider. The multi-leg,
 * margin, cancel-all and most locate calls go only over REST. Locate inventory is not returned to
 * the caller but pushed through LocateDispatcher. Failures are mostly logged and turned into
 * empty, null or false results rather than thrown.
 */
using Newtonsoft.Json;
using BaseUtils;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using BaseUtils.Margin;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using RestSharp;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Types;
using RalvoLio.Models;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Accounts.Types;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Locates.Enums;
using PositionNormalized = RalvoLio.Models.Accounts.PositionNormalized;
using Position = RalvoLio.Models.Accounts.Position;

namespace RalvoLio.DataClient.RESTApis.Account;

using Logging = BaseUtils.Logging;

using Account = RalvoLio.Models.Accounts.Account;
using RouteFeature = RalvoLio.Models.Accounts.RouteFeature;

/// <summary>
/// Each method opens its own RestClient or RestOptions per call, so the class holds no connection
/// state beyond the injected services and the settable SubscriptionManager.
/// </summary>
public class AccountApi
{
    public ILocateDispatcher LocateDispatcher { get; }
    /// <summary>
    /// Not set by the constructor: it must be assigned before calling any method that reads
    /// DisableRest, calls SignalRAccountsManager, or asks it for a new order id. Otherwise those
    /// calls throw a NullReferenceException.
    /// </summary>
    public SubscriptionManager SubscriptionManager { get; set; }
    public PortfolioManager PortfolioManager { get; }
    public ISecurityTokenProvider SecurityTokenProvider { get; }

    public AccountApi(ILocateDispatcher locateDispatcher, PortfolioManager portfolioManager, ISecurityTokenProvider securityTokenProvider)
    {
        LocateDispatcher = locateDispatcher;
        PortfolioManager = portfolioManager;
        SecurityTokenProvider = securityTokenProvider;
    }
    /// <summary>
    /// The JWT is read again on every access, so each request carries whatever token the provider
    /// holds at that moment rather than one captured at construction.
    /// </summary>
    private string Token => SecurityTokenProvider.Jwt;


    

    #region Accounts

    /// <summary>
    /// Returns the user's accounts and never returns null. Both a SignalR failure and a failed or
    /// null REST result yield an empty list.
    /// </summary>
    public async Task<List<Account>> Accounts()
    {
        // The using keeps the returned disposable alive until the method exits, so it is disposed
        // on every return path, including the early SignalR returns.
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage("api/Accounts");

        // With DisableRest set, the hub method GetAccountsByUsername takes no argument. The user
        // appears to come from the hub connection itself, since no account or username is passed.
        if (SubscriptionManager.DisableRest)
        {
            try
            {
                return await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(async c =>
                    await c.InvokeAsync<List<Account>>("GetAccountsByUsername"));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return new List<Account>();
            }
        }
        
        // This path builds a raw RestSharp client instead of using RestHelper, so the
        // Authorization header must be added by hand. The body is parsed here with Newtonsoft.
        var client = new RestSharp.RestClient(ApiUrls.AccountsUrl);
        var request = new RestSharp.RestRequest("api/Accounts/");
        request.AddHeader("Authorization", $"Bearer {Token}");
        var response = await client.ExecuteAsync(request, cancellationToken: default);
        // The null-conditional compared to true treats both a null response and an unsuccessful
        // one as failure, and both fall through to the empty list.
        if (response?.IsSuccessful == true)
        {
            var accounts = JsonConvert.DeserializeObject<List<Account>>(response.Content!);
            if (accounts != null)
            {
                return accounts;
            }
        }

        return new List<Account>();
    }

    /// <summary>
    /// Failure results differ by transport. A SignalR exception returns a new, empty Account, while
    /// a REST exception or unsuccessful response returns null. Callers must therefore handle both
    /// null and an empty object.
    /// </summary>
    public async Task<Account?> Account(string account)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/getAccount/{account}");

        if (SubscriptionManager.DisableRest)
        {
            try
            {
                return await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(async c =>
                    await c.InvokeAsync<Account>("GetAccount", account));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return new Account();
            }
        }

        try
        {
            var response = await RestHelper.GetAsync<Account>(new RestOptions(ApiUrls.AccountsUrl), $"api/accounts/getAccount/{account}", token: Token);
            if(response.IsSuccessful)
                return response.Result;
        }   
        catch (Exception e)
        {
            Logging.LogException(e);
        }
        return null;
    }

    /// <summary>
    /// The cancellation token reaches only the REST ExecuteAsync call; the SignalR branch ignores
    /// it. The REST branch can return null if the body deserializes to null, whereas a failed call
    /// returns an empty list.
    /// </summary>
    public async Task<List<RouteFeature>?> GetAccountRoutes(string account, CancellationToken token = default)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/routes/{account}");

        if (SubscriptionManager.DisableRest)
        {
            try
            {
                return await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(async c =>
                    await c.InvokeAsync<List<RouteFeature>>("GetAccountRoutes", account));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return new List<RouteFeature>();
            }
        }

        var client = new RestSharp.RestClient(ApiUrls.AccountsUrl);
        var request = new RestSharp.RestRequest($"api/accounts/routes/{account}");
        request.AddHeader("Authorization", $"Bearer {Token}");
        var response = await client.ExecuteAsync(request, token);
        if (response?.IsSuccessful == true)
        {
            return JsonConvert.DeserializeObject<List<RouteFeature>>(response.Content!);
        }

        return new List<RouteFeature>();
    }

    #endregion

    #region Orders

    /// <summary>
    /// Concrete List&lt;Position&gt; results are returned as IReadOnlyList&lt;IPosition&gt; through
    /// interface covariance. Every failure path, whether an exception or an unsuccessful response,
    /// gives an empty list rather than null.
    /// </summary>
    public async Task<IReadOnlyList<IPosition>> Positions(string account)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/positions/{account}");
        if (SubscriptionManager.DisableRest)
        {
            try
            {
                return await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(async c =>
                    await c.InvokeAsync<List<Position>>("GetPositions", account));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return new List<Position>();
            }
        }

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var res = await RestHelper.GetAsync<List<Position>>(
                options,
                $"api/accounts/positions/{account}",
                token: Token);
            // The response body is used only when IsSuccessful is true; otherwise an empty list
            // stands in for it.
            return res.IsSuccessful ? res.Result : new List<Position>();
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return new List<Position>();
        }
    }
    
    /// <summary>
    /// Same flow as Positions but for the positionsvirtual endpoint and GetPositionsVirtual hub
    /// method. REST failures return a shared empty array instead of a new list.
    /// </summary>
    public async Task<IReadOnlyList<IPositionNormalized>> PositionsVirtual(string account)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/positionsvirtual/{account}");

        if (SubscriptionManager.DisableRest)
        {
            try
            {
                return await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(async c =>
                    await c.InvokeAsync<List<PositionNormalized>>("GetPositionsVirtual", account));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return new List<PositionNormalized>();
            }
        }

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var res = await RestHelper.GetAsync<List<PositionNormalized>>(
                options,
                $"api/accounts/positionsvirtual/{account}",
                token: Token);
            if (res.IsSuccessful)
                return res.Result;
            else
                return Array.Empty<IPositionNormalized>();
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return Array.Empty<IPositionNormalized>();
        }
    }

    /// <summary>
    /// Fetches orders for one account. The failure paths return either Array.Empty or a new empty
    /// List, so the result is always empty on failure, never null.
    /// </summary>
    public async Task<IReadOnlyList<Order>> Orders(string account)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/orders/{account}");

        if (SubscriptionManager.DisableRest)
        {
            try
            {
                return await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(async c =>
                    await c.InvokeAsync<List<Order>>("GetOrders", account));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return Array.Empty<Order>();
            }
        }

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var res = await RestHelper.GetAsync<List<Order>>(
                options,
                $"api/accounts/orders/{account}",
                token: Token);
            return res.IsSuccessful ? res.Result : new List<Order>();
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return Array.Empty<Order>();
        }
    }

    /// <summary>
    /// Success over SignalR means the hub returned exactly the string "Success", compared with
    /// case-sensitive equality. Any other text is logged with the status and reported as false.
    /// Over REST, only the HTTP success flag counts and the response body is not inspected.
    /// </summary>
    public async Task<bool> PlaceOrder(PlaceOrderModel order, CancellationToken cancellationToken = default)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/orders/placeorder");

        if (SubscriptionManager.DisableRest)
        {
            try
            {
                // The cancellation token is handed to InvokeAsync as its cancellation parameter,
                // not as a hub argument. ConfigureAwait(false) lets the continuation run without
                // returning to the caller's synchronization context.
                var status = await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(
                    async c => await c.InvokeAsync<string>("PlaceOrder", order, cancellationToken)).ConfigureAwait(false);
                
                var isSuccess = status == "Success";
                if (!isSuccess)
                {
                    Logging.LogError("SR Message Error", "PlaceOrder", status);
                }
                
                return isSuccess;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.PostAsyncJson<string>(option: options,
                path: "api/accounts/orders/placeorder",
                body: order, 
                token: Token,
                cancellationToken: cancellationToken
                ).ConfigureAwait(false);
            return response.IsSuccessful;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Mirrors PlaceOrder. The SignalR path needs the literal "Success" status, and the REST path
    /// only needs HTTP success. This method takes no cancellation token.
    /// </summary>
    public async Task<bool> CancelOrder(OrderCancel request)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/orders/cancelorder");
        if (SubscriptionManager.DisableRest)
        {
            try
            {
                var status = await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(
                    async c => await c.InvokeAsync<string>("CancelOrder", request));
                var isSuccess = status == "Success";
                if (!isSuccess)
                {
                    Logging.LogError("SR Message Error", "CancelOrder", status);
                }
                return isSuccess;
                
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.PostAsyncJson<string>(options, "api/accounts/orders/cancelorder", body: request, token: Token);
            return response.IsSuccessful;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Always goes over REST, even when DisableRest is set. A null symbol is sent as a null Symbol
    /// field rather than being omitted.
    /// </summary>
    public async Task<bool> CancelAllOrders(string account, string? symbol = null)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/orders/cancelallorders");
        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            // The anonymous object gives the body its field names, AccountToken and Symbol.
            // Renaming these properties changes what the server receives.
            var request = new
            {
                AccountToken = account,
                Symbol = symbol,
            };

            var response = await RestHelper.PostAsync<string>(options, "api/accounts/orders/cancelallorders", 
                body: request, 
                token: Token);
            return response.IsSuccessful;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return false;
        }
    }

    #endregion

    #region multileg

    /// <summary>
    /// Returns null without any request when the definition has no legs. It also returns null on
    /// exception or an unsuccessful response.
    /// </summary>
    public async Task<MlegGetOrCreateResult?> MlegGetOrCreate(MlegDefinitionOSI mleg)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/multileg/getorcreate");
        var options = new RestOptions(ApiUrls.AccountsUrl);
        if (mleg.Legs.Count == 0)
        {
            return null;
        }

        try
        {
            // Only mleg.MetaData is sent as the PUT body, not the whole definition with its legs.
            var response = await RestHelper.PutAsyncJson<MlegGetOrCreateResult>(options, "api/multileg/getorcreate", mleg.MetaData, 
                token: Token);
            if (response.IsSuccessful) { return response.Result; }
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }
        return null;
    }

    /// <summary>
    /// Never returns null. Failures give a new, default MlegDefinitionOSI, which callers cannot
    /// tell apart from an empty definition by nullness alone.
    /// </summary>
    public async Task<MlegDefinitionOSI> GetMultiLegDefinition(long mlegId)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/multileg/GetById/{mlegId}");

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.GetAsyncJson<MlegDefinitionOSI>(options, $"api/multileg/GetById/{mlegId}", token: Token);
            return response.IsSuccessful ? response.Result : new MlegDefinitionOSI();
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return new MlegDefinitionOSI();
        }
    }

    /// <summary>
    /// Every id becomes its own query parameter named ids. For ids [5, 9] the list holds two pairs,
    /// ("ids", 5) and ("ids", 9). An empty input still sends the request with no ids.
    /// </summary>
    public async Task<IReadOnlyList<MlegDefinitionOSI>> GetMultiLegDefinitions(IReadOnlyList<long> mlegIds)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/multileg/getbyids");
        // One empty array is shared by both failure paths, so callers get the same empty instance
        // on error.
        IReadOnlyList<MlegDefinitionOSI> emptyResult = Array.Empty<MlegDefinitionOSI>();

        var options = new RestOptions(ApiUrls.AccountsUrl);

        try
        {
            var queryParams = new List<(string name, object value)>();
            foreach (var id in mlegIds)
            {
                queryParams.Add(("ids", id));
            }
            var response = await RestHelper.GetAsync<List<MlegDefinitionOSI>>(options, $"api/multileg/getbyids", queryParams, token: Token);
            return response.IsSuccessful ? response.Result : emptyResult;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return emptyResult;
        }
    }

    #endregion

    #region Locates

    /// <summary>
    /// Always uses REST. The path starts with a slash, unlike the other endpoints here. Null means
    /// either an exception, an unsuccessful response, or a null body.
    /// </summary>
    public async Task<MarginRequirement?> GetMarginRequirements(string symbol, string account)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"/api/accounts/marginrequirements/{symbol}/account/{account}");
        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.GetAsyncJson<MarginRequirement?>(options, $"/api/accounts/marginrequirements/{symbol}/account/{account}", token: Token);
            return response.IsSuccessful ? response.Result : null;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return null;
        }
    }


    /// <summary>
    /// Maps a locate action from the proxy to one call and returns true whenever the action type is
    /// recognised, whatever that call reports. Unknown action types return false without any
    /// request.
    /// </summary>
    public async Task<bool> HandleLocateRequest(string account, ShortLocateProxy proxy)
    {
        switch (proxy.ActionType)
        {
            // A short-locate request fetches the account's locate inventory, which is then pushed
            // through LocateDispatcher instead of being returned here.
            case ShortLocateActionTypeEnum.REQUEST_SHORT_LOCATE:
                await GetLocateInventory(account);
                break;
            case ShortLocateActionTypeEnum.QUOTE:
                // The quote request id comes from SubscriptionManager.GetNewUserOrderId with the
                // Locate method, so each quote gets a fresh id.
                var locateRequest = new LocateQuoteRequest
                {
                    AccountId = account,
                    Symbol = proxy.Symbol,
                    QuoteReqID = SubscriptionManager.GetNewUserOrderId(OrderMethod.Locate),
                    Quantity = proxy.Shares,
                };
                PlaceLocateQuote(locateRequest);
                break;
            // Accept and cancel reuse the QuoteReqID carried on the proxy, which ties them to a
            // quote placed earlier.
            case ShortLocateActionTypeEnum.ACCEPT:
                var action = new LocateAction
                {
                    AccountId = account,
                    QuoteReqID = proxy.QuoteReqID,
                };
                await PlaceLocateAccept(action);
                break;
            case ShortLocateActionTypeEnum.CANCEL:
                var cancelAction = new LocateAction
                {
                    AccountId = account,
                    QuoteReqID = proxy.QuoteReqID,
                };
                await PlaceLocateCancel(cancelAction);
                break;
            // A sell builds the same request as a quote but also copies LocateType, then posts it
            // to the locates sell endpoint.
            case ShortLocateActionTypeEnum.SELL:
                var creditRequest = new LocateQuoteRequest
                {
                    AccountId = account,
                    Symbol = proxy.Symbol,
                    QuoteReqID = SubscriptionManager.GetNewUserOrderId(OrderMethod.Locate),
                    Quantity = proxy.Shares,
                    LocateType = proxy.LocateType
                };
                await PlaceLocateCredit(creditRequest);
                break;
            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Makes two requests in order. It first fetches the aggregate locate data and dispatches each
    /// short-list entry and then each availability entry. If that first call is unsuccessful it
    /// returns false and the easy-to-borrow list is never requested. It returns true only when both
    /// calls succeed.
    /// </summary>
    public async Task<bool> GetLocateInventory(string account)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/easyToBorrow/{account}");

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var responseLocates = await RestHelper.GetAsync<LocatesAggregateData>(options, $"api/accounts/locates/getall/{account}", token: Token);
            if (responseLocates.IsSuccessful)
            {
                var locates = responseLocates.Result.LocatesShortList;
                var count = locates.Count;
                // The count is read once before the loop, so the loop walks the list exactly as it
                // was returned.
                for (int i = 0; i < count; i++)
                {
                    LocateDispatcher.DispatchLocate(locates[i]);
                }
                var locateAvailabilities = responseLocates.Result.LocatesAvailability;
                for (int i = 0, availabilityCount = locateAvailabilities.Count; i < availabilityCount; i++)
                {
                    LocateDispatcher.DispatchLocateAvailability(locateAvailabilities[i]);
                }
            }
            else
            {
                return false;
            }
            
            var response = await RestHelper.GetAsync<List<string>>(options, $"api/accounts/easyToBorrow/{account}", token: Token);
            if (response.IsSuccessful)
            {
                var symbolList = response.Result;
                // Falls back to branch 0 when the current account is not a PortfolioAccount or is
                // null.
                var branchId = (PortfolioManager.CurrentAccount as PortfolioAccount)?.BranchId ?? 0;
                
                for (int i = 0; i < symbolList.Count; i++)
                {
                    // Each easy-to-borrow symbol becomes a synthetic short-list entry with Shares
                    // set to -1 and a SELECT_ALL status and action. Two symbols returned means two
                    // extra dispatches after the aggregate ones.
                    var l = new LocatesShortList
                    {
                        Symbol = symbolList[i],
                        Shares = -1,
                        LocateStatus = FixAPI.Enums.FixOrderStatus.SELECT_ALL,
                        ActionType = "SELECT_ALL",
                        BranchID = branchId
                    };
                    LocateDispatcher.DispatchLocate(l);
                }

                return true;
            }
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }

        return false;
    }

    /// <summary>
    /// Uses the LocateQuote hub method when DisableRest is set and the quote endpoint otherwise.
    /// Both report success as a boolean.
    /// </summary>
    public async Task<bool> PlaceLocateQuote(ILocateQuoteRequest locate)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/locates/quote");
        if (SubscriptionManager.DisableRest)
        {
            try
            {
                // The cast to the concrete LocateQuoteRequest throws for any other
                // ILocateQuoteRequest implementation. The catch then logs it and returns false.
                var status = await SubscriptionManager.SignalRAccountsManager.FireWhenConnected(
                    async c => await c.InvokeAsync<string>("LocateQuote", (LocateQuoteRequest)locate));
                var isSuccess = status == "Success";
                if (!isSuccess)
                {
                    Logging.LogError("SR Message Error", "PlaceLocateQuote", status);
                }
                return isSuccess;
                
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return false;
            }
        }

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.PostAsyncJson<string>(options, "api/accounts/locates/quote", 
                body: locate, 
                token: Token);
            if (response.IsSuccessful)
            {
                return true;
            }
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }

        return false;
    }

    /// <summary>
    /// Always goes over REST. Only HTTP success is reported; the string body returned by the
    /// endpoint is not read.
    /// </summary>
    public async Task<bool> PlaceLocateAccept(ILocateAction locate)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/locates/accept");
        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.PostAsyncJson<string>(options, "api/accounts/locates/accept", 
                body: locate, 
                token: Token);
            return response.IsSuccessful;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Same shape as PlaceLocateAccept but posts to the cancel endpoint with the same LocateAction
    /// body.
    /// </summary>
    public async Task<bool> PlaceLocateCancel(ILocateAction locate)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/locates/cancel");
        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.PostAsyncJson<string>(options, "api/accounts/locates/cancel", 
                body: locate, 
                token: Token);
            return response.IsSuccessful;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Posts the request to the locates sell endpoint over REST and reports only whether the call
    /// succeeded.
    /// </summary>
    public async Task<bool> PlaceLocateCredit(ILocateQuoteRequest locate)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/locates/sell");
        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.PostAsyncJson<string>(options, "api/accounts/locates/sell", 
                body: locate, 
                token: Token);
            return response.IsSuccessful;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Returns the server's integer count for the symbol. An exception gives 0.
    /// </summary>
    public async Task<int> GetLocateTotalsForSymbol(string account, string symbol)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/locates/symbolTotalAvailable/account/{{account}}/symbol/{{symbol}}");
        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            // Result is read without checking IsSuccessful, so an unsuccessful response passes
            // through whatever Result RestHelper holds for it instead of forcing 0.
            return (await RestHelper.GetAsync<int>(
                options, $"api/accounts/locates/symbolTotalAvailable/account/{account}/symbol/{symbol}", 
                token: Token)).Result;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return 0;
        }
    }

    /// <summary>
    /// Returns null on failure. An unsuccessful response logs the exception RestHelper attached to
    /// it, while a thrown exception is logged and also yields null.
    /// </summary>
    public async Task<LocatableShares?> GetMaxLocatableShares(string account, string symbol)
    {
        using var _ = EntryExitHelper.LogEntryExitAutoWithMessage($"api/accounts/maxlocatableshares/account/{account}/symbol/{symbol}");

        var options = new RestOptions(ApiUrls.AccountsUrl);
        try
        {
            var response = await RestHelper.GetAsync<LocatableShares>(
                options, $"api/accounts/maxlocatableshares/account/{account}/symbol/{symbol}", 
                token: Token);
            if (!response.IsSuccessful)
            {
                Logging.LogException(response.Exception);
                return null;
            }

            return response.Result;
        }
        catch (Exception e)
        {
            Logging.LogException(e);
            return null;
        }
    }

    #endregion
}
