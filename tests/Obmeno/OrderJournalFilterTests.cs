/*
 * Checks that OrderJournalFilter journals an order only when its status is marked "Y" in the saved
 * setting row, its exchange is in the setting's exchange list and its account is the managed one.
 */
using obmeno.order;
using obmeno.streaming;

namespace DalmeTix.Tests.Obmeno;

public class OrderJournalFilterTests
{
    [Fact]
    public void SavedSettingChoosesStatusesAndExchangesOfTheManagedAccounts()
    {
        string[] statuses = { OrderStatus.Cancelled, OrderStatus.FullyExec, OrderStatus.New, OrderStatus.PartialExec,
            OrderStatus.Processing, OrderStatus.Queued, OrderStatus.Rejected, OrderStatus.WaitForApprove };
        var setting = new DSOrderJournalSetting();
        foreach (var s in statuses) setting.setting.Columns.Add(s, typeof(string));
        // The ae_code, create_user and input_channel columns stay empty and do not block the
        // orders accepted below.
        foreach (var c in new[] { "ae_code", "exchange_code", "create_user", "input_channel" }) setting.setting.Columns.Add(c, typeof(string));
        var row = setting.setting.NewRow();
        // Only New and Queued are "Y"; Cancelled is "N" and is refused.
        foreach (var s in statuses) row[s] = s == OrderStatus.New || s == OrderStatus.Queued ? "Y" : "N";
        // Both names in the list match despite the space after the comma; SHSE is not listed and
        // is refused.
        row["exchange_code"] = "HKEX, HKF";
        setting.setting.Rows.Add(row);

        var filter = new OrderJournalFilter();
        filter.setManagedCacc("C1");
        filter.setSetting(setting);

        bool journal(string a_cacc, string a_status, string a_exchange) =>
            filter.isJournalOrder(true, a_cacc, "AE1", a_status, "u1", "Y", "HKEX:00700", "B", a_exchange, "N", "I");
        Assert.True(journal("C1", OrderStatus.New, "HKEX"));
        Assert.True(journal("C1", OrderStatus.Queued, "HKF"));
        Assert.False(journal("C1", OrderStatus.Cancelled, "HKEX"));
        Assert.False(journal("C1", OrderStatus.New, "SHSE"));
        Assert.False(journal("C2", OrderStatus.New, "HKEX"));
    }
}
