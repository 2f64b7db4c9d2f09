/*
 * Keeps one ordered list of presets for display: an optional custom preset first, then a view
 * model for each user preset from the provider. That list is kept in step with the provider's
 * collection through its change events. The provider's read-only presets are wrapped once at
 * construction, flagged read-only and kept out of that list, but name lookups still fall back to
 * them. The constructor subscribes to the user collection and only Dispose unsubscribes, so the
 * handler stays attached to the provider's collection until then.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using caltaVan.UI.NewsFeed.Extensions;
using caltaVan.UI.NewsFeed.Json;
using caltaVan.UI.NewsFeed.Services;
using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed;

public class PresetManager : IDisposable
{
    private PresetViewModel? _custom;

    private readonly ObservableCollection<Preset> _userPresets;

    public IPresetProvider Provider { get; }

    public ObservableCollection<PresetViewModel> UserPresets { get; } = new();

    public ObservableCollection<PresetViewModel> Combined { get; } = new();

    public PresetManager(IPresetProvider provider)
    {
        Provider = provider;
        // ToList takes a snapshot, so later changes to the provider's read-only presets are not
        // picked up.
        ReadOnlyPresets = Provider.ReadOnlyPresets.Select(x =>
        {
            var viewModel = PresetViewModel.FromPreset(x);
            viewModel.IsReadOnly = true;
            return viewModel;
        }).ToList();

        _userPresets = Provider.Presets;
        _userPresets.CollectionChanged += UserPresetsOnCollectionChanged;

        Populate();
    }

    /// <summary>
    /// The getter can return null despite its type. Setting a different value removes the old entry
    /// from the head of Combined and inserts the new one at index 0; setting null only removes.
    /// </summary>
    [AllowNull]
    public PresetViewModel Custom
    {
        get => _custom!;
        set
        {
            if (_custom == value)
            {
                return;
            }

            Combined.Remove(_custom!);
            if (value != null)
            {
                Combined.Insert(0, value);
            }

            _custom = value;
        }
    }

    public IReadOnlyList<PresetViewModel> ReadOnlyPresets { get; }

    /// <summary>
    /// Combined is searched first, so the custom preset or a user preset shadows a read-only preset
    /// with the same name.
    /// </summary>
    public PresetViewModel? PresetByName(string name) =>
        Combined.ByName(name) ?? ReadOnlyPresets.ByName(name);

    private void UserPresetsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Only Add, Remove and Reset actions are mirrored into Combined.
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                {
                    if (e.NewItems == null)
                    {
                        break;
                    }

                    // User presets sit one slot later in Combined when a custom preset holds slot
                    // 0. For example, with Custom set, an item added at index 2 of the user list
                    // goes in at 3, and further new items follow consecutively.
                    var pos = e.NewStartingIndex + (Custom != null ? 1 : 0);
                    foreach (Preset preset in e.NewItems)
                    {
                        Combined.Insert(pos++, PresetViewModel.FromPreset(preset));
                    }
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                {
                    if (e.OldItems == null)
                    {
                        break;
                    }

                    foreach (Preset item in e.OldItems)
                    {
                        // Each add creates a fresh view model, so the match is found through the
                        // Preset it wraps rather than by the view model itself.
                        var viewModel = Combined.FirstOrDefault(x => x.Preset == item);
                        if (viewModel != null)
                        {
                            Combined.Remove(viewModel);
                        }
                    }
                }
                break;
            // A reset, such as a Clear on the user collection, rebuilds Combined completely.
            case NotifyCollectionChangedAction.Reset:
            {
                    Populate();
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds in display order, custom first. It creates new view models for every user preset,
    /// so the ones previously in Combined are replaced.
    /// </summary>
    private void Populate()
    {
        Combined.Clear();

        if (Custom != null)
        {
            Combined.Add(Custom);
        }

        foreach (var preset in _userPresets)
        {
            Combined.Add(PresetViewModel.FromPreset(preset));
        }
    }

    public void Dispose()
    {
        _userPresets.CollectionChanged -= UserPresetsOnCollectionChanged;
    }

    public bool IsCustom(PresetViewModel preset) => Custom == preset;
}
