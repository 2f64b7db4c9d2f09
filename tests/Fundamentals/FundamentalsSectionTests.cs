/*
 * Checks how the fundamentals model becomes labelled section rows and how section expand states
 * are stored in settings and read back.
 */
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.InstrumentFundamentals;
using RalvoLio.DataClient.Fundamentals;

namespace DalmeTix.Tests.Fundamentals;

public class FundamentalsSectionTests
{
    [Fact]
    public void The_ownership_section_shows_counts_shortened_and_the_shorted_share_of_the_float()
    {
        var model = new InstrumentFundamentalsModel
        {
            SharesOutstanding = 2_345_678_000,
            SharesFloat = 10_000_000,
            FloatPercentage = 61.5m,
            ShortInterest = 2_500_000,
        };

        // Counts are shortened to two decimals with a suffix, so 2,345,678,000 becomes 2.35B and
        // 10,000,000 becomes 10.00M. % of Float Shorted is ShortInterest over SharesFloat:
        // 2,500,000 / 10,000,000 gives 25.00%.
        var section = model.ToSectionMetrics(FundamentalsSection.Ownership);
        var byLabel = section.Elements.ToDictionary(e => e.Label, e => e.Content);

        Assert.Equal("2.35B", byLabel["Shares Outstanding"]);
        Assert.Equal("10.00M", byLabel["Float"]);
        Assert.Equal("61.50%", byLabel["Float as % of Shares"]);
        Assert.Equal("2.50M", byLabel["Short Interest"]);
        Assert.Equal("25.00%", byLabel["% of Float Shorted"]);

        var growth = model.ToSectionMetrics(FundamentalsSection.Growth).Elements.ToDictionary(e => e.Label, e => e.Content);
        // A revenue the model never set shows as 0.
        Assert.Equal("0", growth["Revenue (Annual)"]);
    }

    [Fact]
    public void Expanded_states_are_saved_per_section_and_missing_ones_take_the_default()
    {
        var settings = new Settings();
        new[]
        {
            new SectionViewModel { Section = FundamentalsSection.Ownership, IsExpanded = false },
        }.SerializeExpandSettings(settings);

        // Only Ownership was saved, so Growth has no stored state and takes defaultValue true.
        var states = settings.ToExpandSettings(defaultValue: true).ToDictionary(s => s.Section, s => s.IsExpanded);

        Assert.False(states[FundamentalsSection.Ownership]);
        Assert.True(states[FundamentalsSection.Growth]);
    }
}
