using BaseUtils.Version;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.DataClient;

public class ClientOrderIdTests
{
    private sealed class App : IApplicationInfoProvider
    {
        public RuntimeType RuntimeType { get; init; } = RuntimeType.WindowsUI;
        public AppVersionData Version => new(new Version(3, 1, 42, 0), RuntimeType);
        public bool IsBackOffice { get; init; }
        public bool IsUserImpersonated => false;
        public string SourceSystem => "desk";
        public long TraderId => 9;
    }

    private sealed class NoToken : ISecurityTokenProvider
    {
        public DalmeTixToken? SecurityToken { get; set; }
        public IObservable<DalmeTixToken?> SecurityTokenObservable => System.Reactive.Linq.Observable.Empty<DalmeTixToken?>();
        public string? Jwt => null;
    }

    [Fact]
    public void Order_ids_carry_the_sender_kind_the_build_and_a_rising_number()
    {
        var desk = new ClientOrderIdProvider(new App(), new NoToken());
        // With an order method the desktop prefix is "dk"; a null method gives "d". The counter
        // goes from 1 to 2 across calls on one provider.
        Assert.Matches(@"^dk-42\.\d{10}\.1$", desk.CreateNew(OrderMethod.DisplayedAlgo).Id);
        Assert.Matches(@"^d-42\.\d{10}\.2$", desk.CreateNew(null).Id);

        var riskManager = new ClientOrderIdProvider(new App { IsBackOffice = true }, new NoToken());
        // As a back-office sender the prefix is "rRISKMGR.9", which includes the trader id 9. The
        // counter starts again at 1 because this is a new provider.
        Assert.Matches(@"^rRISKMGR\.9-42\.\d{10}\.1$", riskManager.CreateNew(OrderMethod.DisplayedAlgo).Id);

        var mobile = new ClientOrderIdProvider(new App { RuntimeType = RuntimeType.Mobile, IsBackOffice = true }, new NoToken());
        // On the mobile runtime the same back-office settings give the prefix "mkRISKMGR.9".
        Assert.StartsWith("mkRISKMGR.9-", mobile.CreateNew(OrderMethod.DisplayedAlgo).Id);
    }
}
