using System.Configuration;
using RalvoLio.DataClient;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;

namespace DalmeTix.Tests.caltaVanConnect;

// The connection and logo tests point settings at servers of their own, in memory only; they run
// alone, after the parallel classes, so no other class reloads or rewrites the settings meanwhile.
[CollectionDefinition(nameof(ConnectTestSettings), DisableParallelization = true)]
public class ConnectTestSettings
{
    public static void Set(string name, string value)
    {
        var settings = ConfigurationManager.AppSettings;
        typeof(System.Collections.Specialized.NameObjectCollectionBase)
            .GetProperty("IsReadOnly", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
            .SetValue(settings, false);
        settings[name] = value;
    }

    // The data client as the program's start registers it (with what a test adds), made the
    // process-wide service provider.
    public static ServiceProvider DataClientServices(Action<IServiceCollection> add = null)
    {
        var collection = new ServiceCollection()
            .ConfigureDataClientServices(_ => new SubscriptionManager("tests", "1.0"));
        add?.Invoke(collection);
        var services = collection.BuildServiceProvider();
        ServicesProvider.Services = services;
        return services;
    }
}
