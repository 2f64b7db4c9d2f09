/*
 * A WPF preset picker whose presets, default presets and header and footer actions appear in a
 * popup. Running SelectPresetCommand with a preset makes it CurrentPreset and closes the popup.
 * Each time the popup opens, the visible buttons from its four item lists are gathered in a fixed
 * order, and the one for SelectedPreset, or else the first enabled one, gets focus. While the
 * popup is open, Up and Down move focus through that snapshot and wrap at the ends. Mouse presses
 * that land inside the popup are marked handled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using caltaVan.UI.NewsFeed.ViewModels;
using caltaVan.UI.Scanner.Records;
using RoutedEventArgs = System.Windows.RoutedEventArgs;
using Key = System.Windows.Input.Key;
using FrameworkElement = System.Windows.FrameworkElement;
using UserControl = System.Windows.Controls.UserControl;
using IInputElement = System.Windows.IInputElement;
using DependencyObject = System.Windows.DependencyObject;
using Button = System.Windows.Controls.Button;
using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;
using DependencyProperty = System.Windows.DependencyProperty;
using PropertyMetadata = System.Windows.PropertyMetadata;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using ItemsControl = System.Windows.Controls.ItemsControl;
using Popup = System.Windows.Controls.Primitives.Popup;
using RoutedUICommand = System.Windows.Input.RoutedUICommand;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using ExecutedRoutedEventArgs = System.Windows.Input.ExecutedRoutedEventArgs;
using ExecutedRoutedEventHandler = System.Windows.Input.ExecutedRoutedEventHandler;
using CommandBinding = System.Windows.Input.CommandBinding;
using ICommand = System.Windows.Input.ICommand;
using Keyboard = System.Windows.Input.Keyboard;
using UIElement = System.Windows.UIElement;
using VisualTreeHelper = System.Windows.Media.VisualTreeHelper;
using Visibility = System.Windows.Visibility;
using EventArgs = System.EventArgs;
using EventHandler = System.EventHandler;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using MouseButtonEventHandler = System.Windows.Input.MouseButtonEventHandler;

// ReSharper disable InconsistentNaming

namespace caltaVan.UI.NewsFeed.Controls;

public partial class PresetSelector: UserControl
{
    /// <summary>
    /// Routed command handled by SelectPreset through the binding added in the constructor; only a
    /// PresetViewModel parameter has any effect.
    /// </summary>
    public static readonly RoutedUICommand SelectPresetCommand = new("Select Preset", "SelectPresetCommand", typeof(PresetSelector));
    /// <summary>
    /// Distinct from CurrentPreset: SelectedPreset only decides which button receives focus when
    /// the popup opens, while the command writes CurrentPreset.
    /// </summary>
    public static readonly DependencyProperty SelectedPresetProperty = DependencyProperty.Register(nameof(SelectedPreset), typeof(PresetViewModel), typeof(PresetSelector), new PropertyMetadata());

    public static readonly DependencyProperty CurrentPresetProperty = DependencyProperty.Register(nameof(CurrentPreset), typeof(PresetViewModel), typeof(PresetSelector), new PropertyMetadata(null));
    public static readonly DependencyProperty PresetsProperty = DependencyProperty.Register(nameof(Presets), typeof(ObservableCollection<PresetViewModel>), typeof(PresetSelector), new PropertyMetadata());
    public static readonly DependencyProperty DefaultPresetsProperty = DependencyProperty.Register(nameof(DefaultPresets), typeof(IReadOnlyList<PresetViewModel>), typeof(PresetSelector), new PropertyMetadata());
    public static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(nameof(Actions), typeof(IReadOnlyList<ActionEntry>), typeof(PresetSelector), new PropertyMetadata(default(IReadOnlyList<ActionEntry>)));
    public static readonly DependencyProperty FooterActionsProperty = DependencyProperty.Register(nameof(FooterActions), typeof(IReadOnlyList<ActionEntry>), typeof(PresetSelector), new PropertyMetadata(default(IReadOnlyList<ActionEntry>)));

    /// <summary>
    /// Focus-order snapshot of header actions, footer actions, presets, then default presets,
    /// rebuilt on every popup open; while it is null, arrow keys do nothing.
    /// </summary>
    private List<FrameworkElement>? _focusableItems;

    public PresetSelector()
    {
        // The binding sits on the control, so SelectPresetCommand is handled when it routes up to
        // this element.
        CommandBindings.Add(new(SelectPresetCommand, SelectPreset));
        InitializeComponent();
    }

    private void SelectPreset(object sender, ExecutedRoutedEventArgs e)
    {
        // A null or non-preset parameter leaves both CurrentPreset and the popup unchanged.
        if (e.Parameter is not PresetViewModel preset)
            return;

        CurrentPreset = preset;

        PresetsPopup.IsOpen = false;
    }

    public PresetViewModel? SelectedPreset
    {
        get => (PresetViewModel?)GetValue(SelectedPresetProperty);
        set => SetValue(SelectedPresetProperty, value);
    }

    public PresetViewModel? CurrentPreset
    {
        get => (PresetViewModel?)GetValue(CurrentPresetProperty);
        set => SetValue(CurrentPresetProperty, value);
    }

    public ObservableCollection<PresetViewModel> Presets
    {
        get => (ObservableCollection<PresetViewModel>)GetValue(PresetsProperty);
        set => SetValue(PresetsProperty, value);
    }

    public IReadOnlyList<PresetViewModel>? DefaultPresets
    {
        get => (IReadOnlyList<PresetViewModel>)GetValue(DefaultPresetsProperty);
        set => SetValue(DefaultPresetsProperty, value);
    }

    public IReadOnlyList<ActionEntry> Actions
    {
        get => (IReadOnlyList<ActionEntry>)GetValue(ActionsProperty);
        set => SetValue(ActionsProperty, value);
    }

    public IReadOnlyList<ActionEntry> FooterActions
    {
        get => (IReadOnlyList<ActionEntry>)GetValue(FooterActionsProperty);
        set => SetValue(FooterActionsProperty, value);
    }

    private void PresetSelector_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // With the popup closed, every press passes through untouched.
        if (!PresetsPopup.IsOpen)
            return;
        // Check whether the mouse click is in the popup or it's elsewhere.
        // Inside a popup we always get the type 'PopupRoot' from 'OriginalSource'.
        if (e.OriginalSource.GetType().FullName == "System.Windows.Controls.Primitives.PopupRoot")
            e.Handled = true;
    }

    private void PresetsPopup_OnOpened(object sender, EventArgs e)
    {
        // The order of these four lists is the order that Up and Down walk through.
        var entries = new List<FrameworkElement>();

        entries.AddRange(GetElements<Button>(HeaderActionList));
        entries.AddRange(GetElements<Button>(FooterActionList));
        entries.AddRange(GetElements<Button>(PresetItems));
        entries.AddRange(GetElements<Button>(DefaultPresetItems));

        _focusableItems = entries;

        var preset = SelectedPreset;
        // A button matches when its DataContext is the selected preset object. If none matches,
        // the first enabled entry, which is usually a header action, gets focus instead.
        var current = entries.FirstOrDefault(x => x.DataContext == preset) ?? entries.FirstOrDefault(x => x.IsEnabled);

        if (current == null)
            return;

        current.Focus();
        Keyboard.Focus(current);
    }

    /// <summary>
    /// Lazily yields, per item, its container when that container is a visible T, or else the first
    /// T that FindVisualChild finds inside it. Items with no generated container are skipped, and a
    /// null control or ItemsSource yields nothing.
    /// </summary>
    private static IEnumerable<T> GetElements<T>(ItemsControl? itemsControl) where T: FrameworkElement
    {
        var items = itemsControl?.ItemsSource;

        if (items == null)
            yield break;

        foreach (var item in items)
        {
            var container = itemsControl!.ItemContainerGenerator.ContainerFromItem(item);
            if (container is T t)
            {
                if (t.Visibility == Visibility.Visible)
                    yield return t;

                continue;
            }

            if (container == null)
                continue;

            var child = FindVisualChild<T>(container);
            if (child != null)
                yield return child;
        }
    }

    private void UIElement_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Other keys keep their default handling.
        if (e.Key is not (Key.Up or Key.Down))
            return;

        if (Keyboard.FocusedElement is not FrameworkElement current)
            return;

        var next = FindNextFocusable(current, e.Key == Key.Down);

        if (next == null)
            return;

        // The key is consumed only when a target exists, so focus outside the snapshot keeps
        // normal key behaviour.
        e.Handled = true;
        next.Focus();

        if (next is not System.Windows.Controls.ListBoxItem)
            Keyboard.Focus(next);
    }

    private FrameworkElement? FindNextFocusable(FrameworkElement current, bool forward)
    {
        if (_focusableItems == null)
            return null;

        // Disabled entries are filtered on each key press, so indices count enabled entries only
        // and a button disabled after opening is skipped.
        var list = _focusableItems.Where(x => x.IsEnabled).ToList();
        var index = list.IndexOf(current);

        // The focused element is not in the snapshot (for example, not one of the collected
        // buttons), so nothing moves.
        if (index < 0)
            return null;

        var target = forward ? index + 1 : index - 1;

        // Wraps at both ends: with three enabled entries, Down at index 2 gives target 3 and
        // returns the first; Up at index 0 gives -1 and returns the last.
        if (target < 0 || target >= list.Count)
            return forward ? list.FirstOrDefault() : list.LastOrDefault();

        return list[target];
    }

    /// <summary>
    /// Depth-first search. A direct child of type T is returned whatever its visibility, but a
    /// match found deeper is accepted only if Visible; otherwise the search moves on to the next
    /// sibling. Returns null when nothing matches.
    /// </summary>
    public static T? FindVisualChild<T>(DependencyObject parent) where T: FrameworkElement
    {
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);

            if (child is T t)
                return t;

            if (FindVisualChild<T>(child) is { Visibility: Visibility.Visible } tt)
                return tt;
        }

        return null;
    }

}
