/*
 * Resolves a service of type T from the shared static ServicesProvider.Services container. It
 * fails with InvalidOperationException in two cases: when the container is still null, and when T
 * is not registered. In the second case the original exception is kept as the inner exception and
 * its message is repeated.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using RalvoLio.DataClient;

namespace caltaVan {
    public static class ServicesUtils {
        public static T ServiceForView<T>() where T : class {
            // Ensure service provider is initialized (for multi-window scenarios, PluginMain might not have run)
            if (ServicesProvider.Services == null) {
                throw new InvalidOperationException(
                    $"Cannot resolve service '{typeof(T).Name}': Service provider not initialized. " +
                    $"Ensure ConfigureServices() is called during application startup.");
            }

            // GetRequiredService throws InvalidOperationException for an unregistered type, and
            // the catch turns that into the registration message.
            try {
                return ServicesProvider.Services.GetRequiredService<T>();
            } catch (InvalidOperationException ex) {
                // Provide helpful error message with registration hint
                throw new InvalidOperationException(
                    $"Cannot resolve service '{typeof(T).Name}': Service not registered in DI container. " +
                    $"Register it in ConfigureTraderCommon() or appropriate configuration method. " +
                    $"Original error: {ex.Message}", ex);
            }
        }
    }
}
