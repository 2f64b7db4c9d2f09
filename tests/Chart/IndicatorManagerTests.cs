/*
 * Saves named indicator sets to a new XML file in the temp folder through one manager, then reads
 * them back with a second manager on the same file. The file is deleted even when an assertion
 * fails.
 */
using System;
using System.IO;

namespace DalmeTix.Tests.Chart;

public class IndicatorManagerTests
{
    [Fact]
    public void SavedSetIsReadBackByANewManagerAndUnknownNamesGiveNothing()
    {
        var file = Path.Combine(Path.GetTempPath(), "indsets-" + Guid.NewGuid().ToString("N") + ".xml");
        try
        {
            const string set = "<INDICATOR_SET><BAND NAME=\"PRICE\" SIZE_PCT=\"1\" /></INDICATOR_SET>";
            var manager = new global::caltaVan.IndicatorManager.IndicatorManager(file);
            Assert.False(manager.HasSet("Mine"));
            manager.AddOrUpdate("Mine", set);
            manager.AddOrUpdate("Other", "<INDICATOR_SET />");
            // Names match without regard to case: "mine" updates the existing "Mine" entry, which
            // keeps its first spelling, so no third set is added.
            manager.AddOrUpdate("mine", set + " ");

            var reloaded = new global::caltaVan.IndicatorManager.IndicatorManager(file);
            Assert.Equal(new[] { "Mine", "Other" }, reloaded.AvailableSets);
            Assert.True(reloaded.HasSet("MINE"));
            Assert.Equal(set + " ", reloaded["Mine"]);
            // A missing name gives an empty string instead of throwing. A null name is reported as
            // absent, and a blank name is refused on save.
            Assert.Equal(string.Empty, reloaded["Missing"]);
            Assert.False(reloaded.HasSet(null));
            Assert.False(reloaded.HasCopiedSet);
            Assert.Throws<ArgumentException>(() => reloaded.AddOrUpdate(" ", set));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
