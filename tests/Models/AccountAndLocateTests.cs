using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Locates.Enums;

namespace DalmeTix.Tests.Models;

public class AccountAndLocateTests
{
    [Fact]
    public void BuyingPowerUpdateSplitsNegativeMarginIntoDeficit()
    {
        var source = new BuyingPowerUpdate { Account = "TR1", BpMultiplier = 4, BpMargin = -1500, BpEquity = 20000, Realized = 12.5 };

        var update = new BuyingPowerUpdate(source);
        var positive = new BuyingPowerUpdate(new BuyingPowerUpdate { BpMargin = 40000, BpMultiplier = 4 });

        Assert.Equal((0d, 1500d), (update.BpMargin, update.BpDeficit));
        Assert.Equal(("TR1", 20000d, 12.5), (update.Account, update.BpEquity, update.Realized));
        Assert.Equal((40000d, 0d), (positive.BpMargin, positive.BpDeficit));
        Assert.Equal(10000m, positive.AvailableCash);
        Assert.Equal(0m, new BuyingPowerUpdate { BpMargin = 40000 }.AvailableCash);
    }

    [Fact]
    public void LocateAvailabilityTravelsUnderShortKeysAndCopiesAllButEasyToBorrow()
    {
        var json = """{"a":300,"u":100,"so":5,"use":20,"tbs":7,"s":"IBM","acc":"TR1","t":2,"lacc":42,"is":true,"tota":900,"totu":50}""";
        var dto = JsonConvert.DeserializeObject<LocatesAvailabilityDTO>(json);
        var plus = new LocatesAvailability("OLD", LocateType.Locate, "X") { IsEasyToBorrow = true };

        plus.CopyFromDTO(dto);

        Assert.Equal(("IBM", "TR1", LocateType.PreBorrow, 42u), (plus.Symbol, plus.Account, plus.Type, plus.LegacyAccountId));
        Assert.Equal((300, 100, 5, 20, 7, 900, 50), (plus.Available, plus.Unavailable, plus.Sold, plus.Used, plus.ToBeSold, plus.TotalSymbolAvailable, plus.TotalSymbolUnavail));
        Assert.True(plus.IsSellable);
        Assert.True(plus.IsEasyToBorrow);
        Assert.True(JToken.DeepEquals(JObject.Parse(json), JObject.FromObject(dto)));
        Assert.True((bool)JObject.FromObject(plus)["etb"]);
    }
}
