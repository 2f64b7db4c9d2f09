/*
 * Checks how the account and locate models move between shapes: the BuyingPowerUpdate copy
 * constructor, the short-key JSON of the locate availability DTO and its copy onto
 * LocatesAvailability, error codes parsed from a locate's text, the two sets of names an Order
 * answers to, and per-account numbering of execution reports. Each test builds its objects inline
 * and compares tuples, so one Assert covers several fields at once.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Accounts.Types;
using RalvoLio.Models.Locates.Enums;

namespace DalmeTix.Tests.Models;

public class AccountAndLocateTests
{
    [Fact]
    public void BuyingPowerUpdateSplitsNegativeMarginIntoDeficit()
    {
        // A margin of -1500 is the case under test: the copy should show it as a deficit of 1500
        // and a margin of 0, while account, equity and realized pass through unchanged.
        var source = new BuyingPowerUpdate { Account = "TR1", BpMultiplier = 4, BpMargin = -1500, BpEquity = 20000, Realized = 12.5 };

        var update = new BuyingPowerUpdate(source);
        var positive = new BuyingPowerUpdate(new BuyingPowerUpdate { BpMargin = 40000, BpMultiplier = 4 });

        Assert.Equal((0d, 1500d), (update.BpMargin, update.BpDeficit));
        Assert.Equal(("TR1", 20000d, 12.5), (update.Account, update.BpEquity, update.Realized));
        Assert.Equal((40000d, 0d), (positive.BpMargin, positive.BpDeficit));
        // The expected 10000 is 40000 / 4, margin over multiplier; with the multiplier left unset
        // the next line expects 0 rather than a division error.
        Assert.Equal(10000m, positive.AvailableCash);
        Assert.Equal(0m, new BuyingPowerUpdate { BpMargin = 40000 }.AvailableCash);
    }

    [Fact]
    public void LocateAvailabilityTravelsUnderShortKeysAndCopiesAllButEasyToBorrow()
    {
        // Every field travels under a short key; the asserts expect "t":2 to become
        // LocateType.PreBorrow and "is":true to make the locate sellable.
        var json = """{"a":300,"u":100,"so":5,"use":20,"tbs":7,"s":"IBM","acc":"TR1","t":2,"lacc":42,"is":true,"tota":900,"totu":50}""";
        var dto = JsonConvert.DeserializeObject<LocatesAvailabilityDTO>(json);
        // IsEasyToBorrow is set first so the test can show CopyFromDTO leaves it alone, while the
        // old symbol, type and account must all be overwritten.
        var plus = new LocatesAvailability("OLD", LocateType.Locate, "X") { IsEasyToBorrow = true };

        plus.CopyFromDTO(dto);

        Assert.Equal(("IBM", "TR1", LocateType.PreBorrow, 42u), (plus.Symbol, plus.Account, plus.Type, plus.LegacyAccountId));
        Assert.Equal((300, 100, 5, 20, 7, 900, 50), (plus.Available, plus.Unavailable, plus.Sold, plus.Used, plus.ToBeSold, plus.TotalSymbolAvailable, plus.TotalSymbolUnavail));
        Assert.True(plus.IsSellable);
        Assert.True(plus.IsEasyToBorrow);
        // Serializing the DTO must give back exactly the input keys and values, so no short key
        // may be renamed or dropped.
        Assert.True(JToken.DeepEquals(JObject.Parse(json), JObject.FromObject(dto)));
        // The copied object writes its easy-to-borrow flag under the key etb.
        Assert.True((bool)JObject.FromObject(plus)["etb"]);
    }

    [Fact]
    public void LocateErrorComesFromTheCodeAtTheStartOfTheText()
    {
        LocateErrorType Parse(string text, LocateErrorType before = LocateErrorType.None)
        {
            var locate = new LocatesShortList { Text = text, LocateError = before };
            locate.ParseLocateError();
            return locate.LocateError;
        }

        // The asserts fix the rule: a leading number is the code (05 gives 5), an R code is read
        // as its number (R12 gives 12) except R06, which gives 4, and text without a code, or
        // null, keeps the error set before.
        Assert.Equal(5, (int)Parse("05 no shares"));
        Assert.Equal(12, (int)Parse("R12 review"));
        Assert.Equal(4, (int)Parse("R06 review"));
        Assert.Equal(7, (int)Parse("xx not a code", (LocateErrorType)7));
        Assert.Equal(7, (int)Parse(null, (LocateErrorType)7));
        // A negative share count marks a credit; zero still counts as a locate.
        Assert.Equal(LocateCreditEnum.Credit, new LocatesShortList { LocateShares = -100 }.ItemType);
        Assert.Equal(LocateCreditEnum.Locate, new LocatesShortList { LocateShares = 0 }.ItemType);
    }

    [Fact]
    public void OrderAnswersUnderBothNamesAndTravelsOnce()
    {
        // The JSON uses the Order's own property names; StringEnumConverter lets the status arrive
        // as its name instead of a number.
        var order = JsonConvert.DeserializeObject<Order>("""{"AccountId":"TR1","UserOrderId":"U1","OrderQuantity":300,"CancelledQuantity":50,"LeavesQuantity":100,"OrderStatus":"PartiallyFilled","FromInitialDump":true}""",
            new Newtonsoft.Json.Converters.StringEnumConverter());
        // Reading through IOrder checks that its names (Account, UserOrdId, Quantity, Cancelled,
        // LvsQty) reach the same values as the Order names.
        global::RalvoLio.Models.DataClient.Interfaces.IOrder asInterface = order;

        Assert.Equal(("TR1", "U1", 300m, 50m, 100m), (asInterface.Account, asInterface.UserOrdId, asInterface.Quantity, asInterface.Cancelled, asInterface.LvsQty));
        Assert.Equal(global::RalvoLio.FixAPI.Enums.FixOrderStatus.PartiallyFilled, asInterface.Status);
        // Executed is derived: 300 ordered - 50 cancelled - 100 leaves = 150.
        Assert.Equal(150m, order.Executed);
        Assert.True(asInterface.FromInitialDump);
        var json = JObject.FromObject(order);
        // Each value is written once, under the Order name, so the interface name Quantity must
        // not appear in the JSON.
        Assert.Null(json["Quantity"]);
        Assert.Equal(300m, (decimal)json["OrderQuantity"]);
    }

    [Fact]
    public void ExecutionReportsAreNumberedPerAccount()
    {
        // GUID-based account names keep reports created by other tests from shifting the expected
        // sequence numbers.
        var account = "SEQ-" + Guid.NewGuid();
        var other = "SEQ-" + Guid.NewGuid();
        var fill = global::RalvoLio.FixAPI.Enums.FixExecutionReport.Fill;

        var first = ExecutionReport.Create(fill, account, "U1", 100, 100, 0);
        var second = ExecutionReport.Create(fill, account, "U2", 100, 100, 0);
        var otherFirst = ExecutionReport.Create(fill, other, "U3", 100, 100, 0);
        // A whitespace-only account is expected to get its own count starting at 1 as well.
        var blank = ExecutionReport.Create(fill, " ", "U4", 100, 100, 0);

        Assert.Equal((1, 2, 1, 1), (first.AccountSeqId, second.AccountSeqId, otherFirst.AccountSeqId, blank.AccountSeqId));
        Assert.False(second.IsHistoric);
        // The time fields are filled in before serializing; the account sequence number is then
        // written under the key seq.
        second.StartTime = second.LastUpdated = second.EventTime;
        Assert.Equal(2, (int)JObject.Parse(second.ToJson())["seq"]);
    }
}
