using System.Collections.Concurrent;

namespace caltaVan.DeviceId;

/// <summary>
/// The id the login sends for this device, so the login service can remember a device the user
/// trusts.
/// </summary>
public static class DeviceIdHelper
{
    private static readonly ConcurrentDictionary<string, string> Ids = new();

    /// <summary>
    /// The same on every call and every run for one user on one machine: a SHA-256 hex digest of
    /// the machine name, the user's domain and name, and the OS.
    /// </summary>
    public static string GenerateDeviceId()
    {
        var source = string.Join("|", Environment.MachineName, Environment.UserDomainName, Environment.UserName, Environment.OSVersion.Platform);
        return Ids.GetOrAdd(source, text => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(text))));
    }
}
