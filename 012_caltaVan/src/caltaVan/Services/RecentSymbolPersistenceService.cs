/*
 * Reads and writes the recent-symbol list as indented JSON in Symbols.Recent.json under the user
 * files folder. Load returns an empty list when the file is missing, unreadable or deserializes to
 * null. Save logs errors instead of throwing.
 */
using System.IO;
using BaseUtils;
using caltaVan.Core;
using caltaVan.Json;

namespace caltaVan.Services;

public class RecentSymbolPersistenceService : IRecentSymbolPersistenceService
{
    protected const string FileName = "Symbols.Recent.json";

    readonly Lazy<string> _fileLocation;
    public IJsonSerializer JsonSerializer { get; }

    public RecentSymbolPersistenceService(IEnvironmentProvider environmentProvider, IJsonSerializer jsonSerializer)
    {
        JsonSerializer = jsonSerializer;

        // The environment provider is only consulted on the first Load or Save.
        _fileLocation = new Lazy<string>(() => Path.Combine(environmentProvider.AppUserFilesLocation.FullName,
            FileName));
    }

    public IEnumerable<SymbolSearchItem> Load()
    {
        string filePath = _fileLocation.Value;
        if (!File.Exists(filePath))
        {
            return [];
        }

        try
        {
            var fileContents = File.ReadAllText(filePath);
            var prefs = JsonSerializer.FromJson<IReadOnlyList<SymbolSearchItem>>(fileContents);

            if (prefs is not null)
            {
                return prefs;
            }
        }
        catch (Exception e)
        {
            // Read and parse errors are logged, and the method falls through to return an empty
            // list.
            Logging.LogException(e, $"Failed to access recent symbols file: {filePath}");
        }

        return [];
    }

    public async Task Save(IReadOnlyList<SymbolSearchItem> items, CancellationToken token = default)
    {
        var path = _fileLocation.Value;

        try
        {
            var content = JsonSerializer.ToJson(items, SerializeOptions.AsIndented);

            // Any exception here, cancellation included, is caught below and logged, so callers
            // never see a failed save.
            await File.WriteAllTextAsync(path, content, token);
        }
        catch (Exception e)
        {
            Logging.LogException(e, $"Failed to serialize recent symbols to {path}");
        }
    }
}
