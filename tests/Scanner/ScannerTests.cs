/*
 * Tests scanner pieces through their public calls: how requests and their limit and page are
 * written to and read from JSON with Newtonsoft, how presets are stored and reloaded, the order of
 * the preset manager's combined list, and how result collections follow a reordered or shrunk
 * refresh.
 */
#pragma warning disable CS0618 // the scanner's request records are marked obsolete in favour of the Models ones
using System.Collections.ObjectModel;
using caltaVan.UI.Scanner;
using caltaVan.UI.Scanner.Service;
using caltaVan.UI.Scanner.ViewModels;
using Newtonsoft.Json;
using RalvoLio.Models.Scanner.Requests;
using RalvoLio.Models.Scanner.Results;

namespace DalmeTix.Tests.Scanner;

public class ScannerTests
{
    [Fact]
    public void A_request_is_written_with_bare_limit_and_page_and_camel_case_fields_and_read_back()
    {
        // Field names are given in Pascal case here; the JSON checks below show them written in
        // camel case.
        var request = new ScannerRequest
        {
            Filters = [new ScannerFilterItem("Industry", default, "Banks")],
            OrderBy = new ScannerOrderBy("MarketCap", FilterSortDirection.Desc),
            Limit = new ScannerLimit(50),
            Page = new ScannerPage(2),
        };

        var json = JsonConvert.SerializeObject(request);

        // Limit and Page are written as bare numbers, not as objects.
        Assert.Contains("\"Limit\":50", json);
        Assert.Contains("\"Page\":2", json);
        Assert.Contains("\"FieldName\":\"marketCap\"", json);
        Assert.Contains("\"Direction\":\"Desc\"", json);
        Assert.Contains("\"FieldName\":\"industry\"", json);
        var back = JsonConvert.DeserializeObject<ScannerRequest>(json)!;
        Assert.Equal((new ScannerLimit(50), new ScannerPage(2)), (back.Limit, back.Page));
        // The sort field reads back in camel case, so the round trip does not restore "MarketCap".
        Assert.Equal(new ScannerOrderBy("marketCap", FilterSortDirection.Desc), back.OrderBy);
        Assert.Equal("Banks", back.Filters.Single().Value);
        Assert.True(back.IsValid());
        // The empty request fails IsValid, while one with a filter, sort, limit and page passes.
        Assert.False(ScannerRequest.Empty.IsValid());
    }

    [Fact]
    public void Unreadable_limit_and_page_read_as_empty_and_numeric_strings_are_taken()
    {
        // A non-numeric string and null read as Empty, while a numeric string such as "75" is
        // parsed.
        Assert.Equal(ScannerLimit.Empty, JsonConvert.DeserializeObject<ScannerLimit>("\"lots\""));
        Assert.Equal(new ScannerLimit(75), JsonConvert.DeserializeObject<ScannerLimit>("\"75\""));
        Assert.Equal(ScannerPage.Empty, JsonConvert.DeserializeObject<ScannerPage>("null"));
        // The default limit is 25, shown through the record's generated ToString.
        Assert.Equal("ScannerLimit { Limit = 25 }", ScannerLimit.Default.ToString());
    }

    [Fact]
    public void A_preset_stores_its_request_and_loads_filters_and_sort_from_it()
    {
        var preset = new ScannerPresetViewModel("Gappers")
        {
            IsReadOnly = true,
            IsDirty = true,
            Columns = ["Symbol", "Change"],
            Request = new ScannerSearch
            {
                Filters = [new ScannerSearchFilter { FieldName = "Price", Operator = ">", Value = "5" }],
                OrderBy = new ScannerSearchOrderBy { FieldName = "Change", Direction = "Desc" },
            },
        };

        var json = JsonConvert.SerializeObject(preset);
        var back = JsonConvert.DeserializeObject<ScannerPresetViewModel>(json)!;

        // IsReadOnly is not written, and both it and IsDirty come back false.
        Assert.DoesNotContain("IsReadOnly", json);
        Assert.Equal(("Gappers", false, false), (back.Name, back.IsReadOnly, back.IsDirty));
        Assert.Equal(["Symbol", "Change"], back.Columns);
        // On load the filters are built from Request, and each one prints as field, operator and
        // value.
        Assert.Equal("Price > 5", back.Filters.Single().ToString());
        Assert.Equal(("Change", "Desc"), (back.OrderBy.FieldName, back.OrderBy.Direction));
    }

    [Fact]
    public void The_preset_manager_keeps_custom_first_then_user_presets_and_finds_by_name()
    {
        var builtIn = new ScannerPresetViewModel("Top gainers") { IsReadOnly = true };
        var user = new ObservableCollection<ScannerPresetViewModel> { new("Mine") };
        using var manager = new ScannerPresetManager([builtIn], user);

        // Each Custom assignment replaces the previous one at the head of Combined, whatever its
        // name.
        manager.Custom = new ScannerPresetViewModel("Top gainers");
        user.Insert(0, new ScannerPresetViewModel("Other"));
        manager.Custom = new ScannerPresetViewModel("Edited");

        Assert.Equal(["Edited", "Other", "Mine"], manager.Combined.Select(p => p.Name));
        // The built-in preset is found by name even though Combined never lists it.
        Assert.Same(builtIn, manager.PresetByName("Top gainers"));
        Assert.Same(user[1], manager.PresetByName("Mine"));
        // Clearing the user collection is reflected in Combined, leaving only Custom.
        user.Clear();
        Assert.Equal(["Edited"], manager.Combined.Select(p => p.Name));
    }

    [Fact]
    public void Results_applied_in_a_new_order_come_out_in_that_order_without_dropped_rows()
    {
        var collection = new ScannerResultsCollection();
        // The second ApplyRows only reorders the same symbols; the third drops A and C and adds D.
        collection.ApplyRows([new("A"), new("B"), new("C")]);
        collection.ApplyRows([new("C"), new("A"), new("B")]);
        Assert.Equal(["C", "A", "B"], collection.Select(r => r.Symbol));
        collection.ApplyRows([new("B"), new("D")]);
        Assert.Equal(["B", "D"], collection.Select(r => r.Symbol));
        // A shorter refresh tells bound views of each row it drops.
        var removed = 0;
        // Only Remove notifications are counted.
        collection.CollectionChanged += (_, e) => removed += e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove ? 1 : 0;
        collection.ApplyRows([new("B")]);
        // Going from [B, D] to [B] raises exactly one Remove.
        Assert.Equal(1, removed);

        // The binding list version follows the same reordering with ScannerItemDto rows.
        var list = new ScannerResultsBindingList();
        list.ApplyRows([new ScannerItemDto { Symbol = "A" }, new ScannerItemDto { Symbol = "B" }, new ScannerItemDto { Symbol = "C" }]);
        list.ApplyRows([new ScannerItemDto { Symbol = "C" }, new ScannerItemDto { Symbol = "A" }, new ScannerItemDto { Symbol = "B" }]);
        Assert.Equal(["C", "A", "B"], list.Select(r => r.Symbol));
    }
}
