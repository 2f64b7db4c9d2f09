/*
 * Registers the new order ticket's views and view models as transient services, plus a hot keys
 * provider built with an empty Guid, so each resolution creates a fresh instance.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Services.HotKeys;
using caltaVan.UI.Ticket;

namespace caltaVan.UI.NewOrderTicket;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection ConfigureNewOrderTicket(this IServiceCollection services) => services.AddTransient<IHotKeysProvider>(_ => new WinFormsHotKeysProvider(Guid.Empty)).AddTransient<NewOrderTicketViewModel>().AddTransient<SimpleTicketViewModel>().AddTransient<NewOrderTicketView>().AddTransient<TicketSettingsView>().AddTransient<TicketViewModel>();
}
