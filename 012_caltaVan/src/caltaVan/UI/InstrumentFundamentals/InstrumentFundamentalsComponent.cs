using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;

namespace caltaVan.UI.InstrumentFundamentals;

/// <summary>
/// The Instrument Fundamentals window's host; the sections' expanded states are saved with the
/// window's settings and applied again from them.
/// </summary>
public class InstrumentFundamentalsComponent : WpfComponent
{
    public InstrumentFundamentalsComponent()
        : base("Instrument Fundamentals", FormTypeEnum.InstrumentFundamentals, ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
    {
        // Matches the DefaultWidth and DefaultHeight declared on InstrumentFundamentalsViewModel.
        Size = new System.Drawing.Size(360, 600);
    }

    public override ObservableObject CreateViewModel(IServiceProvider services) =>
        services.GetRequiredService<InstrumentFundamentalsViewModel>();

    public override FrameworkElement CreateView(IServiceProvider services) =>
        new InstrumentFundamentalsView { Focusable = true };

    protected override bool DoApplyPreferencesSettings(Settings settings)
    {
        // The base makes the view model; its sections then take their saved states.
        var applied = base.DoApplyPreferencesSettings(settings);
        (ViewModel as InstrumentFundamentalsViewModel)?.ApplyExpandSettings(settings);
        return applied;
    }

    protected override bool DoSavePreferencesSettings(Settings settings)
    {
        (ViewModel as InstrumentFundamentalsViewModel)?.SaveExpandSettings(settings);
        return base.DoSavePreferencesSettings(settings);
    }
}
