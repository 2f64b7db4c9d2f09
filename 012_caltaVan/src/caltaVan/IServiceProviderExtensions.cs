using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using RalvoLio.DataClient;

namespace caltaVan
{
    /// <summary>Services for objects the container does not create (converters, controls).</summary>
    public static class IServiceProviderExtensions
    {
        /// <summary>
        /// A logger named after <typeparamref name="T"/> from the program's logger factory; a logger
        /// that writes nothing before the host is built or when no factory is registered.
        /// </summary>
        public static ILogger Logger<T>(this object owner) =>
            ServicesProvider.Services?.GetService<ILoggerFactory>()?.CreateLogger<T>()
            ?? NullLogger<T>.Instance;

        /// <summary>
        /// A logger named after the owner's own type, as <see cref="Logger{T}(object)"/>.
        /// </summary>
        public static ILogger Logger(this object owner) =>
            ServicesProvider.Services?.GetService<ILoggerFactory>()?.CreateLogger(owner.GetType())
            ?? NullLogger.Instance;
    }
}
