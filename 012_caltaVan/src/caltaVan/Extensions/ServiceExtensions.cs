using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;

namespace caltaVan.Extensions
{
    /// <summary>
    /// Service lookup from anywhere: resolves from the application's provider
    /// (<see cref="ServicesProvider.Services"/>, set once the host is built).
    /// </summary>
    public static class ServiceExtensions
    {
        /// <summary>The registered service of type <typeparamref name="T"/>; throws when none is registered.</summary>
        public static T Service<T>(this object _) where T : class => ServicesProvider.Services.GetRequiredService<T>();
    }
}

namespace caltaVan
{
    /// <summary>
    /// The same lookup for the code under caltaVan, which reaches it without a using directive.
    /// </summary>
    public static class ServiceLookupExtensions
    {
        public static T Service<T>(this object owner) where T : class => caltaVan.Extensions.ServiceExtensions.Service<T>(owner);
    }
}
