/*
 * Simple-ticket form of the market-depth view model, declared with its own form type and title, a
 * default height of 360, and the same view and settings view. It shows the ticket without the
 * depth chart, the Level 2 display or time and sales.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Ticket;
using System;

namespace caltaVan.UI.NewOrderTicket
{
    [ComponentDeclaration(
        SimpleTicketWpfComponent.ComponentName,
        typeof(NewOrderTicketView),
        SettingsViewType = typeof(TicketSettingsView),
        FormType = FormTypeEnum.SimpleTicket,
        TypeWindows = TypeWindows.SimpleTicket,
        ToolbarKey = "SimpleTicket",
        Title = "Simple Ticket",
        HostType = typeof(SimpleTicketWpfComponent),
        DefaultWidth = 520,
        DefaultHeight = 360,
        RibbonGroup = WpfShellRibbonGroup.Symbol)]
    public sealed class SimpleTicketViewModel : NewOrderTicketViewModel
    {
        public SimpleTicketViewModel(IServiceProvider services, IComponentSettings componentSettings)
            : base(services, componentSettings)
        {
            // This runs after the base constructor has applied the stored ticket settings, so
            // these three displays are off even when the saved settings turned them on.
            var settingsVm = TicketVM.TicketSettingsVM;
            settingsVm.DisplayDepthChart = false;
            settingsVm.DisplayLevel2MMaker = false;
            settingsVm.DisplayTimeInSales = false;
        }
    }
}
