using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.Ticket.OrderConfirmation;

namespace caltaVan.UI.Ticket
{
    /// <summary>
    /// Registers the ticket services with the DI container.
    /// </summary>
    public static class IServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureTicket(this IServiceCollection services)
        {
            // Transient: each resolve gets a new confirmation view model.
            services.AddTransient<OrderConfirmationViewModel>();
            // The ticket asks it for the recap shown before an order is sent.
            services.AddTransient<IOrderRecapService, OrderRecapService>();
            return services;
        }
    }
}
