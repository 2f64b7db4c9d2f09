using BaseUtils;
using Microsoft.Extensions.DependencyInjection;

namespace RalvoLio.DataClient.Extensions;

using Logging = BaseUtils.Logging;

/// <summary>
/// Provides extension methods for IServiceProvider to simplify service resolution and user checks.
/// </summary>
public static class ServiceProviderExtensions
{
    /// <summary>
    /// Determines whether the user has MELRARIO permissions.
    /// </summary>
    /// <param name="services">The service provider.</param>
    /// <returns>True if user has MELRARIO permissions; otherwise false.</returns>
    public static bool IsMelrarioUser(this IServiceProvider services)
    {
        try
        {
            // Also catches failed resolution, so an unregistered decoder reads as a non-MELRARIO
            // user instead of throwing.
            var jwtDecoder = services.GetRequiredService<RalvoLio.DataClient.Portfolio.IJwtDecoder>();
            return jwtDecoder.IsMelrarioUser();
        }
        catch (Exception ex)
        {
            Logging.LogError("Error", nameof(ServiceProviderExtensions), "Error determining MELRARIO/UAT_MELRARIO user: " + ex.Message);
            return false;
        }
    }
}
