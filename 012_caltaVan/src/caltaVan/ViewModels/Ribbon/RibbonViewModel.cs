/*
 * Defines a tree of ribbon view models in which a ribbon holds tabs, each tab holds groups and
 * each group holds items, all kept in observable collections so bound views see additions and
 * removals. Items share a caption, a small and large image, and an optional command with its
 * parameter. Only the caption, images and popup content raise change notifications; the command,
 * parameter and separator flag do not. A split button keeps a list of plain buttons for its
 * drop-down.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.ViewModels.Ribbon;

public sealed class RibbonViewModel
{
    public ObservableCollection<RibbonTabViewModel> Tabs { get; } = new();
}

public sealed class RibbonTabViewModel
{
    /// <summary>
    /// The caption is fixed at construction because it has no setter.
    /// </summary>
    public RibbonTabViewModel(string caption) => Caption = caption;

    public string Caption { get; }
    public ObservableCollection<RibbonGroupViewModel> Groups { get; } = new();
}

public sealed class RibbonGroupViewModel
{
    public RibbonGroupViewModel(string caption) => Caption = caption;

    public string Caption { get; }
    public ObservableCollection<RibbonItemViewModel> Items { get; } = new();

    public bool ShowLeadingSeparator { get; set; }
}

public abstract class RibbonItemViewModel : ObservableObject
{
    private string _caption = string.Empty;
    private ImageSource? _glyph;
    private ImageSource? _largeGlyph;

    public string Caption
    {
        get => _caption;
        set => SetProperty(ref _caption, value);
    }

    public ImageSource? Glyph
    {
        get => _glyph;
        set => SetProperty(ref _glyph, value);
    }

    public ImageSource? LargeGlyph
    {
        get => _largeGlyph;
        set => SetProperty(ref _largeGlyph, value);
    }

    public ICommand? Command { get; set; }

    public object? CommandParameter { get; set; }
}

/// <summary>
/// It adds no members; its type alone tells a view to draw a separator instead of a button.
/// </summary>
public sealed class RibbonSeparatorViewModel : RibbonItemViewModel { }

public sealed class RibbonButtonViewModel : RibbonItemViewModel { }

public sealed class RibbonSplitButtonViewModel : RibbonItemViewModel
{
    public ObservableCollection<RibbonButtonViewModel> DropDownItems { get; } = new();
}

public sealed class RibbonPopupButtonViewModel : RibbonItemViewModel
{
    private object? _content;

    /// <summary>
    /// It is typed as object, so any value can be shown in the popup, and a change raises a
    /// notification.
    /// </summary>
    public object? Content
    {
        get => _content;
        set => SetProperty(ref _content, value);
    }
}
