using Microsoft.Extensions.DependencyInjection;

namespace RalvoLio.DataClient
{
    /// <summary>
    /// Service lookup for the data client's code, which reaches it without a using directive:
    /// resolves from the application's provider (<see cref="ServicesProvider.Services"/>).
    /// </summary>
    public static class ServiceLookupExtensions
    {
        /// <summary>The registered service of type <typeparamref name="T"/>; throws when none is registered.</summary>
        public static T Service<T>(this object _) where T : class => ServicesProvider.Services.GetRequiredService<T>();
    }
}
