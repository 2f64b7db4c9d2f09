/*
 * Checks that setting a chart profile's colour name switches its colour scheme and raises its
 * change counter, and that a name it does not know is ignored. It also checks that resetting the
 * model to a system colour scheme changes the colours but keeps the chart's own trade and logo
 * settings.
 */
using System.Drawing;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;

namespace DalmeTix.Tests.Chart;

public class ChartProfileSchemeTests
{
    [Fact]
    public void Profile_colour_name_switches_scheme_and_back_and_ignores_unknown_names()
    {
        // The ??= keeps a provider already installed by another test and otherwise installs an
        // empty one before any model is built.
        ServicesProvider.Services ??= new ServiceCollection().BuildServiceProvider();
        var model = new ChartModel();
        var profile = model.Profile;
        var changes = profile.TimesChanged;

        profile.ColorName = "Dark";
        Assert.Equal("Dark", profile.ColorName);
        Assert.Equal(Color.Black.ToArgb(), profile.GetColor(ChartColor.ChartBackground).ToArgb());
        Assert.True(profile.TimesChanged > changes);

        // An unknown name is ignored, so the scheme stays Dark.
        profile.ColorName = "Nope";
        Assert.Equal("Dark", profile.ColorName);

        profile.ColorName = "Light";
        Assert.Equal(Color.White.ToArgb(), profile.GetColor(ChartColor.ChartBackground).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), profile.GetColor(ChartColor.ChartText).ToArgb());
    }

    [Fact]
    public void Picking_a_colour_profile_keeps_the_charts_trades_hidden()
    {
        ServicesProvider.Services ??= new ServiceCollection().BuildServiceProvider();
        var model = new ChartModel();
        model.Profile.ShowTrades = ShowTradesStyle.NoTrades;
        model.Profile.AllAttributes.ShowLogos.Value = false;

        // Entry 1 of the system colour schemes has a black background, as the assertion below
        // shows. The reset must take its colours but keep the trade and logo choices made just
        // above.
        model.ResetProfile(ChartProfile.SystemColorsArray[1]);

        Assert.Equal(Color.Black.ToArgb(), model.Profile.GetColor(ChartColor.ChartBackground).ToArgb());
        Assert.False(model.Profile.AllAttributes.ShowLogos.Value);
        Assert.Equal(ShowTradesStyle.NoTrades, model.Profile.ShowTrades);
    }
}
