/*
 * Covers the order placement rules. OrderValidator checks a single request's fields against its
 * order type, and ConditionalOrdersValidator checks a set of linked orders. The commission
 * estimator builds its GET to the accounts service from an order. Limit builds a complete day
 * limit buy of 100 MSFT on ACC1 via SMART, and each case changes one field to show which rule it
 * breaks.
 */
using BaseUtils.Markets;
using DalmeTix.Tests.RalvoLio;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Validators;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.DataClient;

public class OrderPlacementTests
{
    /// <summary>
    /// This builder produces a valid baseline; each case overrides one field before Build.
    /// </summary>
    private static EquityOrderPlacementRequestBuilder Limit(decimal limit) => new EquityOrderPlacementRequestBuilder()
        .WithInstrument("MSFT").WithAccount("ACC1").WithSide(FixSide.Buy).WithType(FixOrderType.Limit)
        .WithTimeInForce(FixTimeInForce.Day).WithLimit(limit).WithQuantity(100m).WithRoute("SMART")
        .WithMethod(OrderMethod.Regular);

    [Fact]
    public void Validator_refuses_an_order_missing_what_its_type_needs()
    {
        var validator = new OrderValidator();

        Assert.True(validator.Validate(Limit(10.5m).Build()).IsValid);
        // A limit order with a zero limit price is refused.
        Assert.False(validator.Validate(Limit(0m).Build()).IsValid);
        // The same zero limit passes once the type is Market, so the limit rule depends on the
        // type.
        Assert.True(validator.Validate(Limit(0m).WithType(FixOrderType.Market).Build()).IsValid);
        // A stop order with no stop price set is refused.
        Assert.False(validator.Validate(Limit(0m).WithType(FixOrderType.Stop).Build()).IsValid);
        // A missing account or a zero quantity is refused even with a valid limit.
        Assert.False(validator.Validate(Limit(10.5m).WithAccount(null).Build()).IsValid);
        Assert.False(validator.Validate(Limit(10.5m).WithQuantity(0m).Build()).IsValid);
    }

    [Fact]
    public void Conditional_orders_need_two_orders_each_with_a_type()
    {
        var validator = new ConditionalOrdersValidator();
        // The second order is a stop with its stop price set, so each order would pass on its own.
        var first = Limit(10m).WithCondition("2.0").Build();
        var second = Limit(9m).WithType(FixOrderType.Stop).WithStop(9m).WithCondition("2.1").Build();

        Assert.True(validator.Validate(new List<OrderPlacementRequest> { first, second }).IsValid);
        // A set of only one order is refused.
        Assert.False(validator.Validate(new List<OrderPlacementRequest> { first }).IsValid);
        // A record copy made with with changes only the type to None, which makes the pair
        // invalid.
        Assert.False(validator.Validate(new List<OrderPlacementRequest> { first, second with { OrderType = FixOrderType.None } }).IsValid);
    }

    private sealed class Token : ISecurityTokenProvider
    {
        public DalmeTixToken? SecurityToken { get; set; }
        public IObservable<DalmeTixToken?> SecurityTokenObservable => System.Reactive.Linq.Observable.Empty<DalmeTixToken?>();
        public string? Jwt => "jwt-1";
    }

    [Fact]
    public async Task Commission_estimate_asks_the_accounts_service_for_the_order()
    {
        using var server = new LocalHttpServer((_, _) => (200, """{"Commission":1.25,"Fees":0.02,"TransactionCostAnalysisUrl":"u"}"""));
        // The service is built with its own options, and its private _restOptions field is then
        // overwritten by reflection, so renaming that field breaks this test.
        var service = new OrderTransactionCommissionEstimatorService(new Token());
        // Pointed at the local server without touching the shared AccountsUrl setting other test classes use.
        typeof(OrderTransactionCommissionEstimatorService).GetField("_restOptions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
            .SetValue(service, new BaseUtils.RestHelpers.RestOptions(server.Url));
        var order = Limit(10.5m).Build();

        var estimate = await service.Estimate(CommissionEstimatorRequest.FromOrder(order, "ACC1"));
        var single = server.Requests.Take().PathAndQuery;
        // The same order, given a multi-leg id 7, must add mlegId=7 at the end of the query.
        await service.Estimate(CommissionEstimatorRequest.FromOrder(order with { MLegId = new MultiLegId(7) }, "ACC1"));
        var multi = server.Requests.Take().PathAndQuery;

        Assert.Equal((1.25m, 0.02m), (estimate.Commission, estimate.Fees));
        // The account goes in the path, and symbol and shares follow, with the 100m quantity
        // written as 100.
        Assert.StartsWith("/api/accounts/commissionreturn/ACC1?symbol=MSFT&shares=100&", single);
        Assert.Contains("route=SMART", single);
        // A single-leg order leaves mlegId out of the query entirely.
        Assert.DoesNotContain("mlegId", single);
        Assert.EndsWith("&mlegId=7", multi);
    }
}
