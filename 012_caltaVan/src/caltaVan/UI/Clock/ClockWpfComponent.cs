/*
 * Registers the clock as a hosted WPF component titled "Market Clock", with no toolbar buttons and
 * a 305 by 205 size. The host gets a view model built from services and a plain ClockView to
 * display it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.Core.Utils;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using System;
using System.Drawing;
using System.Windows;
using RalvoLio.DataClient.SessionManager;

namespace caltaVan.UI.Clock;

public class ClockWpfComponent : WpfComponent
{
    public ClockWpfComponent() : base("Market Clock", FormTypeEnum.ClockForm, ToolbarButtons.None)
    {
        this.Size = new System.Drawing.Size(305, 205);
    }

    public override ObservableObject CreateViewModel(IServiceProvider services)
    {
        // GetRequiredService throws if either service is not registered.
        return new ClockViewModel(
            services.GetRequiredService<SessionManagerService>(),
            services.GetRequiredService<IDispatcherTimerProvider>()
        );
    }

    public override FrameworkElement CreateView(IServiceProvider services)
    {
        return new ClockView();
    }
}
