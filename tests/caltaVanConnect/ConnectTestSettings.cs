using System.Configuration;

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
}
