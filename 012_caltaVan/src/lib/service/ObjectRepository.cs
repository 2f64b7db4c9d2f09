using System.Collections.Concurrent;

namespace lib.service
{
    /// <summary>
    /// The services of this process by name: the plain ones, and the secure ones that the remote
    /// proxies hand their calls to.
    /// </summary>
    public static class ObjectRepository
    {
        private static readonly ConcurrentDictionary<string, object> serverServices = new ConcurrentDictionary<string, object>();
        private static readonly ConcurrentDictionary<string, object> serverSecureServices = new ConcurrentDictionary<string, object>();

        public static void registerServerService(string a_name, object a_service)
        {
            serverServices[a_name] = a_service;
        }

        public static void registerServerSecureService(string a_name, object a_service)
        {
            serverSecureServices[a_name] = a_service;
        }

        public static object getServerService(string a_name)
        {
            return serverServices.TryGetValue(a_name, out var service) ? service : null;
        }

        public static object getServerSecureService(string a_name)
        {
            return serverSecureServices.TryGetValue(a_name, out var service) ? service : null;
        }
    }
}
