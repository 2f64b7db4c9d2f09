using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using caltaVan.Controls;
using caltaVan.Context;
using caltaVan.UI.MainWindow;
using DevExpress.Xpf.Docking;
namespace caltaVan.Core.Behaviors;

using SymbolSearch = caltaVan.Controls.SymbolSearch;

/// <summary>
/// Routes plain text input into the symbol-search field of the view that holds the element.
/// </summary>
public sealed class SymbolSearchTypeAheadBehavior : AbstractDisposableBehavior<FrameworkElement>
{
    /// <summary>
    /// Modifier keys that keep typed text out of the symbol search.
    /// </summary>
    private const ModifierKeys BlockingModifiers =
        ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift | ModifierKeys.Windows;

    protected override void OnAttach()
    {
        AssociatedObject.PreviewTextInput += OnPreviewTextInput;
    }

    protected override void OnDispose()
    {
        AssociatedObject.PreviewTextInput -= OnPreviewTextInput;
    }

    private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Handled input and any text other than letters, digits, '.', '-' and space pass through,
        // so controls and punctuation keep their normal meaning.
        if (e.Handled || !IsPlainSymbolText(e.Text))
            return;

        // Shift is blocking too, so shifted characters never go to search.
        if ((Keyboard.Modifiers & BlockingModifiers) != 0)
            return;

        // Typing inside any text field, including the search box itself, is left to that field.
        if (IsTextEntry(e.OriginalSource as DependencyObject) ||
            IsTextEntry(Keyboard.FocusedElement as DependencyObject))
            return;

        var search = FindCaptionSymbolSearch();
        if (search == null || !search.TryAcceptTypedText(e.Text))
            return;

        // Marked handled only when the search accepts the text; otherwise the input continues to
        // the original target.
        e.Handled = true;
    }

    /// <summary>
    /// Walks up from the element's layout item through its parents and returns the visible
    /// <see cref="SymbolSearch"/> bound to the first caption host found.
    /// </summary>
    private SymbolSearch FindCaptionSymbolSearch()
    {
        var source = AssociatedObject;

        // The index is rebuilt on every keystroke, so it reflects current visibility.
        var layoutItems = IndexVisibleCaptionSearches(Window.GetWindow(source) ?? VisualRoot(source));

        // Climbs layout parents, so a view nested in a group finds the caption search of the
        // nearest host that has one.
        for (var item = DockFloatNavigator.FindLayoutItem(source) ?? FindAncestorLayoutItem(source);
             item != null;
             item = item.Parent)
        {
            var host = DockCaption.GetHost(item);
            if (host != null && layoutItems.TryGetValue(host, out var search))
                return search;
        }

        return null;
    }

    /// <summary>
    /// Maps each <see cref="ContextHost"/> to its visible <see cref="SymbolSearch"/> control,
    /// read from the control's data context.
    /// </summary>
    private static Dictionary<ContextHost, SymbolSearch> IndexVisibleCaptionSearches(DependencyObject root)
    {
        var searches = new Dictionary<ContextHost, SymbolSearch>();
        var stack = new Stack<DependencyObject>();
        stack.Push(root);

        while (stack.Count > 0)
        {
            var node = stack.Pop();

            if (node is SymbolSearch search &&
                search.IsVisible &&
                search.DataContext is ContextHost host &&
                !searches.ContainsKey(host))
            {
                searches.Add(host, search);
            }

            // Non-visual nodes are indexed but not descended, because VisualTreeHelper accepts
            // only Visual or Visual3D.
            if (node is not Visual)
                continue;

            var count = VisualTreeHelper.GetChildrenCount(node);
            for (var i = 0; i < count; i++)
                stack.Push(VisualTreeHelper.GetChild(node, i));
        }

        return searches;
    }

    /// <summary>
    /// Walks up logical/visual ancestors until one is a DevExpress layout item (the caption host).
    /// </summary>
    private static BaseLayoutItem FindAncestorLayoutItem(DependencyObject origin)
    {
        for (var current = origin; current != null;)
        {
            if (current is BaseLayoutItem item)
                return item;

            // Prefer the visual parent, fall back to the logical parent.
            current = current is Visual
                ? VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current)
                : LogicalTreeHelper.GetParent(current);
        }

        return null;
    }

    /// <summary>
    /// The topmost visual ancestor of <paramref name="origin"/>.
    /// </summary>
    private static DependencyObject VisualRoot(DependencyObject origin)
    {
        var root = origin;
        while (root is Visual)
        {
            var parent = VisualTreeHelper.GetParent(root);
            if (parent == null)
                break;
            root = parent;
        }

        return root;
    }

    private static bool IsTextEntry(DependencyObject source)
    {
        for (var current = source; current != null; )
        {
            if (current is TextBoxBase or PasswordBox or ComboBox or SymbolSearch)
                return true;

            // Falls back to the logical parent where the visual parent is null, such as inside
            // popups.
            current = current is Visual ? VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
        }

        return false;
    }

    private static bool IsPlainSymbolText(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        foreach (var ch in text)
        {
            if (!char.IsLetterOrDigit(ch) && ch != '.' && ch != '-' && ch != ' ')
                return false;
        }

        return true;
    }
}
