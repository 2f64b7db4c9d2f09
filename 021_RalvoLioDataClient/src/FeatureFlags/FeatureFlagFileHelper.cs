/*
 * Keeps a string-to-string map of flag values in memory, loaded once from FeatureFlags-Last.json
 * in the given folder at construction and written back as indented JSON. Set only changes memory,
 * so callers can batch several Sets and then call Write once. SetAndWrite, Remove and Clear save
 * to disk immediately, and Remove and Clear skip the write when nothing changed. The enum-keyed
 * overloads convert the option with AsString and then use the string-keyed path.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using BaseUtils;
using RalvoLio.Models.FeatureFlags;

namespace RalvoLio.DataClient.FeatureFlags;

/// <summary>
/// Caches the results of GetFlagsForAccount in an AppData as JSON for the next startup. 
/// </summary>
public class FeatureFlagFileHelper
{
    private const string FileName = "FeatureFlags-Last.json";
    public string FullPath { get; }
    private Dictionary<string, string> _data;

    public FeatureFlagFileHelper(string pathToAppData)
    {
        FullPath = Path.Combine(pathToAppData, FileName);
        ReadAll();
    }

    private void ReadAll()
    {
        if (!File.Exists(FullPath))
        {
            _data = new();
            return;
        }

        var json = File.ReadAllText(FullPath);
        _data = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
    }

    public void Write()
    {
        var json = JsonConvert.SerializeObject(_data, Formatting.Indented);
        File.WriteAllText(FullPath, json);
    }

    public void SetAndWrite(FeatureFlagOption featureFlag, string value)
    {
        Set(featureFlag, value);
        Write();
    }

    public void SetAndWrite(string featureFlag, string value)
    {
        Set(featureFlag, value);
        Write();
    }

    public void Set(FeatureFlagOption featureFlag, string value)
    {
        Set(featureFlag.AsString(), value);
    }

    public void Set(string featureFlag, string value)
    {
        // Indexer assignment adds a new key or overwrites an existing one, so repeated sets of the
        // same flag keep the last value.
        _data[featureFlag] = value;
    }

    public void Remove(FeatureFlagOption featureFlag)
    {
        if (_data.Remove(featureFlag.AsString()))
        {
            Write();
        }
    }

    public void Clear()
    {
        if (_data.Count == 0)
        {
            return;
        }

        _data.Clear();
        Write();
    }

    public bool Get(FeatureFlagOption featureFlag, out string result)
    {
        return Get(featureFlag.AsString(), out result);
    }

    public bool Get(string featureFlag, out string result)
    {
        // Returns false, with result left null, when the flag was never stored.
        return _data.TryGetValue(featureFlag, out result);
    }
}
