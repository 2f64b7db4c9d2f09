using System.ComponentModel;
using System.Windows;

namespace caltaVan.Core;

/// <summary>
/// ResourceDictionary that shares the loaded dictionary (by source Uri) across all
/// callers, so a given .xaml is parsed once per process instead of once per merge site.
///
/// Keys of selected leaf dictionaries are additionally copied into a single lookup cache
/// dictionary (see InstallLookupCache) that is placed at the end of the root dictionary's
/// MergedDictionaries and whose entries are copied into the root dictionary itself.
/// </summary>
public class SharedResourceDictionary : ResourceDictionary
{
    // Exactly one parsed ResourceDictionary per source Uri.
    static readonly Dictionary<Uri, ResourceDictionary> _sharedDictionaries = new();

    /// <summary>
    /// Created on first install and shared by all roots; keys are added or overwritten but never
    /// removed.
    /// </summary>
    static ResourceDictionary? _lookupCache;

    /// <summary>
    /// Evaluated once per process; the default of this property is true only inside a designer.
    /// </summary>
    static readonly bool _isInDesignerMode =
        (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue!;

    public static Dictionary<Uri, ResourceDictionary> SharedDictionaries => _sharedDictionaries;

    Uri? _sourceUri;

    public new Uri? Source
    {
        get => _sourceUri;
        set
        {
            _sourceUri = value;
            // The first instance for a Uri parses it and registers itself. Later ones merge that
            // instance instead of reparsing, so their own base Source stays unset.
            if (!_sharedDictionaries.ContainsKey(value!) || _isInDesignerMode)
            {
                base.Source = value;

                // The designer always loads its own copy and never registers it.
                if (!_isInDesignerMode)
                {
                    _sharedDictionaries.Add(value!, this);
                }
            }
            else
            {
                MergedDictionaries.Add(_sharedDictionaries[value!]);
            }
        }
    }

    /// <summary>
    /// Walks every dictionary reachable from <paramref name="root"/>, copies the keys of
    /// the leaf dictionaries accepted by CanCopyKeys into a single lookup cache, copies the
    /// cache entries into <paramref name="root"/> and moves the cache to the end of
    /// root's MergedDictionaries. Does nothing in the designer.
    /// </summary>
    public static void InstallLookupCache(ResourceDictionary root)
    {
        if (root is null || _isInDesignerMode)
        {
            return;
        }

        if (_lookupCache is null)
        {
            _lookupCache = new ResourceDictionary();
        }

        // Seeding with the cache keeps the walk from copying the cache into itself once it is
        // merged under root.
        var seen = new HashSet<ResourceDictionary> { _lookupCache };
        // Order matters: fill first so promotion sees this root's keys, then move the cache last
        // so it wins over earlier merged dictionaries.
        FillCache(root, seen);
        PromoteCacheToLocal(root);
        MoveCacheLast(root);
    }

    /// <summary>
    /// Copy cached shared keys into a component root's local dictionary.
    /// </summary>
    public static void AttachLookupCache(ResourceDictionary resources)
        => PromoteCacheToLocal(resources);

    private static bool CanCopyKeys(ResourceDictionary dictionary)
    {
        // Only shared dictionaries whose source ends in one of the leaf names below
        // have their keys copied; anything from ZoomViewer is excluded.
        if (dictionary is not SharedResourceDictionary { Source: { } src } )
        {
            return false;
        }

        var raw = src.OriginalString;

        if (raw.IndexOf("ZoomViewer", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            return false;
        }

        return raw.EndsWith("/_Colors.xaml", StringComparison.OrdinalIgnoreCase)
               || raw.EndsWith("/_Brushes.xaml", StringComparison.OrdinalIgnoreCase)
               || raw.EndsWith("/Typography.xaml", StringComparison.OrdinalIgnoreCase)
               || raw.EndsWith("/Converters.xaml", StringComparison.OrdinalIgnoreCase)
               || raw.EndsWith("/ChromeFonts.xaml", StringComparison.OrdinalIgnoreCase);
    }

    private static void FillCache(ResourceDictionary dictionary, HashSet<ResourceDictionary> seen)
    {
        // A dictionary reachable from several merge sites, or through a cycle, is visited once per
        // call.
        if (!seen.Add(dictionary))
        {
            return;
        }

        var mergedCount = dictionary.MergedDictionaries.Count;
        if (mergedCount > 0)
        {
            var merged = new ResourceDictionary[mergedCount];
            dictionary.MergedDictionaries.CopyTo(merged, 0);
            for (var i = 0; i < merged.Length; i++)
            {
                FillCache(merged[i], seen);
            }
        }

        // Merged dictionaries are recursed into above; only the keys of
        // dictionaries accepted by CanCopyKeys are copied into the cache.
        if (dictionary.Count == 0 || !CanCopyKeys(dictionary))
        {
            return;
        }

        var keys = new object[dictionary.Count];
        dictionary.Keys.CopyTo(keys, 0);
        for (var i = 0; i < keys.Length; i++)
        {
            _lookupCache![keys[i]] = dictionary[keys[i]];
        }
    }

    private static void PromoteCacheToLocal(ResourceDictionary? root)
    {
        // Nothing to copy for a null root, before the first install, or when no accepted
        // dictionary had keys.
        if (root is null || _lookupCache is null || _lookupCache.Count == 0)
        {
            return;
        }

        var keys = new object[_lookupCache.Count];
        _lookupCache.Keys.CopyTo(keys, 0);
        for (var i = 0; i < keys.Length; i++)
        {
            root[keys[i]] = _lookupCache[keys[i]];
        }
    }

    private static void MoveCacheLast(ResourceDictionary resources)
    {
        if (_lookupCache is null)
        {
            return;
        }

        var merged = resources.MergedDictionaries;
        // Remove then re-add so the cache is last and present only once after repeated installs.
        if (merged.Contains(_lookupCache))
        {
            merged.Remove(_lookupCache);
        }

        merged.Add(_lookupCache);
    }
}
