/*
 * Routes keyboard input in the news feed view to its NewsFeedViewModel. With a story open, Escape,
 * Left and Right close it or step to a neighbouring story; with none open, Home, PageUp and
 * PageDown scroll the list. The key handler is attached for already handled events too and is
 * removed in Dispose, which also disposes the story web view found under SelectedStory.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using caltaVan.UI.NewsFeed.Controls;
using caltaVan.UI.NewsFeed.Extensions;
using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed.Views;

public partial class NewsFeedView : IDisposable
{
    public NewsFeedView()
    {
        InitializeComponent();

        // The true argument makes the handler run even after a child control has marked the key as
        // handled.
        AddHandler(PreviewKeyDownEvent, new KeyEventHandler(OnPreviewKeyDown), true);
    }

    public void Dispose()
    {
        RemoveHandler(PreviewKeyDownEvent, new KeyEventHandler(OnPreviewKeyDown));

        // Ensure WebView2 is disposed. It's a pain to ensure the UI is in DataTemplate gets disposed properly.
        ((HwndHost?)FindVisualChild<StoryWebView>(SelectedStory))?.Dispose();
    }

    /// <summary>
    /// Checks every direct child of a node before descending, then searches each child's subtree in
    /// order. A match one level down is therefore found before a deeper one inside an earlier
    /// sibling. Returns null for a null parent or when nothing matches.
    /// </summary>
    private static T? FindVisualChild<T>(DependencyObject? parent) where T : DependencyObject
    {
        if (parent == null)
        {
            return null;
        }

        var children = new List<DependencyObject>();
        for (int i = 0, n = VisualTreeHelper.GetChildrenCount(parent); i < n; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);

            if (child is T t)
            {
                return t;
            }

            children.Add(child);
        }

        foreach (var child in children)
        {
            var foundChild = FindVisualChild<T>(child);

            if (foundChild != null)
            {
                return foundChild;
            }
        }

        return null;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // The caret keys typed into a text field (the search text, a filter's bounds) stay with it,
        // so its arrows and Home move the caret rather than the story or the list.
        if (DataContext is not NewsFeedViewModel viewModel || e.OriginalSource is TextBox && e.Key is Key.Left or Key.Right or Key.Home)
        {
            return;
        }

        // Story keys are tried only when no modifier is held; a key they do not handle falls
        // through to the list keys.
        var selectedStory = viewModel.SelectedStory;
        if (selectedStory != null && Keyboard.Modifiers == ModifierKeys.None)
        {
            HandleKeyDownForStory(e, viewModel, selectedStory);
        }

        if (e.Handled)
        {
            return;
        }

        HandleKeyDownForNoStory(e, viewModel);
    }

    private void HandleKeyDownForStory(KeyEventArgs e, NewsFeedViewModel viewModel, NewsFeedStoryViewModel story)
    {
        switch (e.Key)
        {
            // Close story
            case Key.Escape:
                viewModel.SelectedStory = null;
                e.Handled = true;
                break;
            // Previous story
            case Key.Left:
                viewModel.SelectPreviousStoryCommand.Execute(story);
                e.Handled = true;
                break;
            // Next story
            case Key.Right:
                viewModel.SelectNextStoryCommand.Execute(story);
                e.Handled = true;
                break;
        }
    }

    /// <summary>
    /// Checks again because this is also reached when a story is open but a modifier was held; list
    /// keys then do nothing.
    /// </summary>
    private void HandleKeyDownForNoStory(KeyEventArgs e, NewsFeedViewModel viewModel)
    {
        if (viewModel.SelectedStory != null)
        {
            return;
        }

        switch (e.Key)
        {
            case Key.Home:
                // Incremented rather than set, so each press produces a new value even when the
                // key is pressed repeatedly.
                viewModel.ScrollToTopRequest++;
                e.Handled = true;
                break;
            case Key.PageUp:
                viewModel.ScrollItemsPageUpCommand.Execute(null);
                e.Handled = true;
                break;
            case Key.PageDown:
                viewModel.ScrollItemsPageDownCommand.Execute(null);
                e.Handled = true;
                break;
        }
    }
}
