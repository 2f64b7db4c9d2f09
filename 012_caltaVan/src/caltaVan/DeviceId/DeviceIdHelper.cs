using System.Collections.Concurrent;

namespace caltaVan.DeviceId;

/// <summary>
/// No members yet.
/// </summary>
public static class DeviceIdHelper
{
}
