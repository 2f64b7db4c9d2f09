using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseClasses;
using BaseUtils;

namespace caltaVan.IndicatorManager;

/// <summary>
/// The named indicator sets shared by the chart windows: each set is the indicator XML a chart
/// saves (SaveIndicatorsToNode) and loads back by name. Sets are kept in a file in the user's
/// folder; the copied set lives only for the session.
/// </summary>
public sealed class IndicatorManager
{
    private const string SetNode = "SET";
    private const string NameAttribute = "NAME";
    private const string ValueAttribute = "VALUE";

    private readonly object _lock = new object();
    private readonly Dictionary<string, string> _sets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly string _fileName;

    public IndicatorManager() : this(Path.Combine(Global.ApplicationUserFiles, "CybeVioIndicatorSets.xml"))
    {
    }

    public IndicatorManager(string fileName)
    {
        _fileName = fileName;
        Load();
    }

    /// <summary>The names of the saved sets, in name order.</summary>
    public IEnumerable<string> AvailableSets
    {
        get
        {
            lock (_lock)
                return _sets.Keys.OrderBy(name => name, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }

    /// <summary>The indicator XML of a saved set; an unknown name gives an empty string.</summary>
    public string this[string setName]
    {
        get
        {
            lock (_lock)
                return setName != null && _sets.TryGetValue(setName, out var set) ? set : string.Empty;
        }
    }

    public bool HasSet(string setName)
    {
        if (string.IsNullOrEmpty(setName))
            return false;

        lock (_lock)
            return _sets.ContainsKey(setName);
    }

    /// <summary>Saves a set under the name, replacing a set of that name, and writes the file.</summary>
    public void AddOrUpdate(string setName, string indicatorSet)
    {
        if (string.IsNullOrWhiteSpace(setName))
            throw new ArgumentException("A set needs a name.", nameof(setName));

        lock (_lock)
        {
            _sets[setName.Trim()] = indicatorSet ?? string.Empty;
            Save();
        }
    }

    /// <summary>The set copied from one chart to paste into another.</summary>
    public string CopiedSet { get; set; }

    public bool HasCopiedSet => !string.IsNullOrEmpty(CopiedSet);

    private void Load()
    {
        try
        {
            if (!File.Exists(_fileName))
                return;

            var file = new XmlPersistFile();
            if (file.LoadFromXmlFile(_fileName, false, null) == null)
                return;

            for (int i = 0; i < file.NodeCount; i++)
            {
                var node = file[i];
                var name = node[NameAttribute];
                if (!string.IsNullOrEmpty(name))
                    _sets[name] = node[ValueAttribute] ?? string.Empty;
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    private void Save()
    {
        try
        {
            var file = new XmlPersistFile("INDICATOR_SETS");
            foreach (var set in _sets)
            {
                var node = file.AddNode(SetNode);
                node[NameAttribute] = set.Key;
                node[ValueAttribute] = set.Value;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_fileName))!);
            file.SaveToXmlFile(_fileName);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }
}
