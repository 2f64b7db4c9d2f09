/*
 * A WPF picker for several feeds and their channels. It keeps two bound string lists, selected
 * feed ids and selected channel names, in step with per-item IsSelected flags. Changes to those
 * lists are copied into the items through SetSelectedFromExternal, which raises no
 * SelectionChanged. A user toggle raises SelectionChanged, whose handler edits the list; that
 * list's CollectionChanged then re-syncs every item. One feed at a time is current, and only its
 * channels, narrowed by ChannelFilterText, fill VisibleChannelItems. Most changes end by
 * recomputing the button and footer texts from the list counts.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.UI.NewsFeed.Controls
{
    public partial class FeedsSelector : UserControl
    {
        /// <summary>
        /// Assigning a new sequence rebuilds every feed item from scratch, so item objects are not
        /// kept across assignments.
        /// </summary>
        public static readonly DependencyProperty FeedsProperty =
            DependencyProperty.Register(
                nameof(Feeds),
                typeof(IEnumerable<FeedDefinition>),
                typeof(FeedsSelector),
                new PropertyMetadata(null, OnFeedsChanged));

        public IEnumerable<FeedDefinition>? Feeds
        {
            get => (IEnumerable<FeedDefinition>?)GetValue(FeedsProperty);
            set => SetValue(FeedsProperty, value);
        }

        /// <summary>
        /// The collection's CollectionChanged is watched, so adds and removes by other code show up
        /// in the items and texts.
        /// </summary>
        public static readonly DependencyProperty SelectedFeedIdsProperty =
            DependencyProperty.Register(
                nameof(SelectedFeedIds),
                typeof(ObservableCollection<string>),
                typeof(FeedsSelector),
                new PropertyMetadata(null, OnSelectedFeedIdsChanged));

        public ObservableCollection<string>? SelectedFeedIds
        {
            get => (ObservableCollection<string>?)GetValue(SelectedFeedIdsProperty);
            set => SetValue(SelectedFeedIdsProperty, value);
        }

        /// <summary>
        /// Names are matched without regard to case when copied into items, so one name selects
        /// every same-named channel in all feeds.
        /// </summary>
        public static readonly DependencyProperty SelectedChannelNamesProperty =
            DependencyProperty.Register(
                nameof(SelectedChannelNames),
                typeof(ObservableCollection<string>),
                typeof(FeedsSelector),
                new PropertyMetadata(null, OnSelectedChannelNamesChanged));

        public ObservableCollection<string>? SelectedChannelNames
        {
            get => (ObservableCollection<string>?)GetValue(SelectedChannelNamesProperty);
            set => SetValue(SelectedChannelNamesProperty, value);
        }

        /// <summary>
        /// Each change refilters the current feed's channels.
        /// </summary>
        public static readonly DependencyProperty ChannelFilterTextProperty =
            DependencyProperty.Register(
                nameof(ChannelFilterText),
                typeof(string),
                typeof(FeedsSelector),
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnChannelFilterTextChanged));

        public string ChannelFilterText
        {
            get => (string)GetValue(ChannelFilterTextProperty);
            set => SetValue(ChannelFilterTextProperty, value);
        }

        public static readonly DependencyProperty FeedsButtonTextProperty =
            DependencyProperty.Register(
                nameof(FeedsButtonText),
                typeof(string),
                typeof(FeedsSelector),
                new PropertyMetadata("Feeds"));

        public string FeedsButtonText
        {
            get => (string)GetValue(FeedsButtonTextProperty);
            set => SetValue(FeedsButtonTextProperty, value);
        }

        public static readonly DependencyProperty FooterTextProperty =
            DependencyProperty.Register(
                nameof(FooterText),
                typeof(string),
                typeof(FeedsSelector),
                new PropertyMetadata(string.Empty));

        public string FooterText
        {
            get => (string)GetValue(FooterTextProperty);
            set => SetValue(FooterTextProperty, value);
        }

        /// <summary>
        /// Two-way by default so a bound list selection can drive it; each change recomputes the
        /// IsCurrent flags, the visible channels and the texts.
        /// </summary>
        public static readonly DependencyProperty CurrentFeedItemProperty =
            DependencyProperty.Register(
                nameof(CurrentFeedItem),
                typeof(FeedsSelectorFeedItem),
                typeof(FeedsSelector),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnCurrentFeedItemChanged));

        public FeedsSelectorFeedItem? CurrentFeedItem
        {
            get => (FeedsSelectorFeedItem?)GetValue(CurrentFeedItemProperty);
            set => SetValue(CurrentFeedItemProperty, value);
        }

        /// <summary>
        /// One item per entry of Feeds, in the same order, rebuilt whenever Feeds changes or the
        /// control loads.
        /// </summary>
        public ObservableCollection<FeedsSelectorFeedItem> FeedItems { get; } = new ObservableCollection<FeedsSelectorFeedItem>();
        /// <summary>
        /// Holds the current feed's own channel objects, not copies, so a toggle here is a toggle
        /// on that feed's channel.
        /// </summary>
        public ObservableCollection<FeedsSelectorChannelItem> VisibleChannelItems { get; } = new ObservableCollection<FeedsSelectorChannelItem>();

        /// <summary>
        /// Both commands act only on visible channels, so with a filter active, hidden channels
        /// keep their selection.
        /// </summary>
        public static readonly RoutedUICommand SelectAllVisibleChannelsCommand = new RoutedUICommand("Select all visible channels", nameof(SelectAllVisibleChannelsCommand), typeof(FeedsSelector));
        public static readonly RoutedUICommand ClearAllVisibleChannelsCommand = new RoutedUICommand("Clear all visible channels", nameof(ClearAllVisibleChannelsCommand), typeof(FeedsSelector));

        public FeedsSelector()
        {
            // Bindings are added before InitializeComponent, so command sources built from the
            // markup can find them.
            CommandBindings.Add(new CommandBinding(SelectAllVisibleChannelsCommand, (_, _) => SetVisibleChannelsSelected(true)));
            CommandBindings.Add(new CommandBinding(ClearAllVisibleChannelsCommand, (_, _) => SetVisibleChannelsSelected(false)));

            InitializeComponent();

            // Loaded can fire more than once in WPF; each run repeats the full OnFeedsChanged
            // sequence and replaces all feed items.
            Loaded += (_, _) =>
            {
                RebuildFeedItems();
                SyncSelectionsFromExternalLists();
                EnsureCurrentFeed();
                RebuildVisibleChannels();
                UpdateTexts();
            };
        }

        private static void OnFeedsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (FeedsSelector)d;
            // Items must exist before selections are copied into them, and the current feed must
            // be settled before its channels are listed.
            ctrl.RebuildFeedItems();
            ctrl.SyncSelectionsFromExternalLists();
            ctrl.EnsureCurrentFeed();
            ctrl.RebuildVisibleChannels();
            ctrl.UpdateTexts();
        }

        private static void OnSelectedFeedIdsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (FeedsSelector)d;

            // Moving the handler from the old collection to the new one means only the bound
            // collection drives updates.
            if (e.OldValue is INotifyCollectionChanged oldN)
                oldN.CollectionChanged -= ctrl.SelectedFeedIds_CollectionChanged;

            if (e.NewValue is INotifyCollectionChanged newN)
                newN.CollectionChanged += ctrl.SelectedFeedIds_CollectionChanged;

            // Feed items are re-flagged even though only the id list changed, since the new list
            // may differ entirely.
            ctrl.SyncSelectionsFromExternalLists();
            ctrl.EnsureCurrentFeed();
            ctrl.UpdateTexts();
        }

        private void SelectedFeedIds_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // The list may be changed off the UI thread; the work is then queued, so the items
            // update some time after the change.
            RunOnDispatcher(() =>
            {
                SyncFeedSelectionsFromExternal();
                EnsureCurrentFeed();
                UpdateTexts();
            });
        }

        private static void OnSelectedChannelNamesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (FeedsSelector)d;

            if (e.OldValue is INotifyCollectionChanged oldN)
                oldN.CollectionChanged -= ctrl.SelectedChannelNames_CollectionChanged;

            if (e.NewValue is INotifyCollectionChanged newN)
                newN.CollectionChanged += ctrl.SelectedChannelNames_CollectionChanged;

            // Unlike the feed-id path, the current feed is untouched here; channel selection never
            // decides which feed is current.
            ctrl.SyncChannelSelectionsFromExternal();
            ctrl.UpdateTexts();
        }

        private void SelectedChannelNames_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            RunOnDispatcher(() =>
            {
                SyncChannelSelectionsFromExternal();
                UpdateTexts();
            });
        }

        /// <summary>
        /// CheckAccess is true on the control's own thread, so the action runs at once there; on
        /// any other thread BeginInvoke queues it and returns.
        /// </summary>
        private void RunOnDispatcher(Action action)
        {
            if (Dispatcher.CheckAccess())
                action();
            else
                Dispatcher.BeginInvoke(action);
        }

        private static void OnChannelFilterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FeedsSelector)d).RebuildVisibleChannels();
        }

        /// <summary>
        /// Changing the current feed swaps the whole visible channel list, so every filter result
        /// is rebuilt.
        /// </summary>
        private static void OnCurrentFeedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (FeedsSelector)d;
            ctrl.UpdateCurrentFeedFlags();
            ctrl.RebuildVisibleChannels();
            ctrl.UpdateTexts();
        }

        private void RebuildFeedItems()
        {
            // Detaching from the old items first stops discarded items from writing into
            // SelectedFeedIds.
            foreach (var item in FeedItems)
                item.SelectionChanged -= FeedItemOnSelectionChanged;

            FeedItems.Clear();

            // A null Feeds yields an empty FeedItems, and EnsureCurrentFeed then sets the current
            // feed to null.
            var feeds = Feeds?.ToList() ?? new List<FeedDefinition>();
            foreach (var feed in feeds)
            {
                var item = new FeedsSelectorFeedItem(feed);
                item.SelectionChanged += FeedItemOnSelectionChanged;
                FeedItems.Add(item);
            }

            // The current item is still the old object here, so no new item matches by reference
            // and all flags come out false until EnsureCurrentFeed assigns one.
            UpdateCurrentFeedFlags();
        }

        /// <summary>
        /// Raised only by a real IsSelected change made through the setter; external syncs do not
        /// come here.
        /// </summary>
        private void FeedItemOnSelectionChanged(object? sender, EventArgs e)
        {
            if (sender is not FeedsSelectorFeedItem feedItem)
                return;

            // Without a bound list the toggle stays on the item only, and the texts are not
            // refreshed.
            if (SelectedFeedIds == null)
                return;

            if (feedItem.IsSelected)
            {
                // The Contains checks keep the id list free of duplicates; the list's own
                // CollectionChanged then re-syncs all feed items.
                if (!SelectedFeedIds.Contains(feedItem.Id))
                    SelectedFeedIds.Add(feedItem.Id);
            }
            else
            {
                if (SelectedFeedIds.Contains(feedItem.Id))
                    SelectedFeedIds.Remove(feedItem.Id);
            }

            EnsureCurrentFeed();
            UpdateTexts();
        }

        private void EnsureCurrentFeed()
        {
            // An existing current feed is kept even if it is later deselected; only a null current
            // feed or one no longer in FeedItems is replaced, by the rebuilt item of that feed if any.
            if (CurrentFeedItem != null && FeedItems.Contains(CurrentFeedItem))
                return;

            // Taken from the stale item, so after a rebuild the new item with the same Id takes
            // its place.
            var currentId = CurrentFeedItem?.Id;

            var selectedIds = SelectedFeedIds?.Where(s => !string.IsNullOrWhiteSpace(s)).ToHashSet() ?? new HashSet<string>();
            // Example: old current "b", ids ["c"], feeds a, b, c gives b; with no old current it
            // gives c; with none selected, a; with no feeds, null.
            CurrentFeedItem = FeedItems.FirstOrDefault(f => currentId != null && f.Id == currentId)
                ?? FeedItems.FirstOrDefault(f => selectedIds.Contains(f.Id)) ?? FeedItems.FirstOrDefault();
        }

        private void UpdateCurrentFeedFlags()
        {
            foreach (var f in FeedItems)
                f.IsCurrent = ReferenceEquals(f, CurrentFeedItem);
        }

        private void RebuildVisibleChannels()
        {
            // Channel objects outlive this list, so handlers are detached before it is cleared.
            foreach (var c in VisibleChannelItems)
                c.SelectionChanged -= ChannelItemOnSelectionChanged;

            VisibleChannelItems.Clear();

            var feed = CurrentFeedItem;
            if (feed == null)
            {
                UpdateTexts();
                return;
            }

            // Example: " sport " is trimmed to "sport" and matches "Sports-EU" in any case; a
            // blank filter shows every channel.
            var filter = ChannelFilterText?.Trim() ?? string.Empty;

            IEnumerable<FeedsSelectorChannelItem> channels = feed.Channels;
            if (!string.IsNullOrEmpty(filter))
            {
                channels = channels.Where(c => c.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
            }

            var selectedNames = GetSelectedChannelNameSet();

            foreach (var ch in channels)
            {
                // The same channel object can be listed again on a later rebuild, so detaching
                // first keeps exactly one handler on it.
                ch.SelectionChanged -= ChannelItemOnSelectionChanged;
                ch.SelectionChanged += ChannelItemOnSelectionChanged;

                // This goes through the setter, so a changed value raises SelectionChanged and
                // reaches the handler above.
                ch.IsSelected = selectedNames.Contains(ch.Name);
                VisibleChannelItems.Add(ch);
            }

            UpdateTexts();
        }

        /// <summary>
        /// Only channels currently in VisibleChannelItems carry this handler.
        /// </summary>
        private void ChannelItemOnSelectionChanged(object? sender, EventArgs e)
        {
            if (sender is not FeedsSelectorChannelItem channelItem)
                return;

            // With no bound list, the change stays on the channel item alone.
            if (SelectedChannelNames == null)
                return;

            if (channelItem.IsSelected)
            {
                // This Contains uses the collection's default string equality, which matches case,
                // while the sets built from the list ignore case.
                if (!SelectedChannelNames.Contains(channelItem.Name))
                    SelectedChannelNames.Add(channelItem.Name);
            }
            else
            {
                if (SelectedChannelNames.Contains(channelItem.Name))
                    SelectedChannelNames.Remove(channelItem.Name);
            }

            UpdateTexts();
        }

        /// <summary>
        /// Each assignment goes through the setter, so every visible channel that actually changes
        /// adds or removes its name in turn.
        /// </summary>
        private void SetVisibleChannelsSelected(bool selected)
        {
            if (SelectedChannelNames == null)
                return;

            foreach (var ch in VisibleChannelItems)
                ch.IsSelected = selected;
        }

        private void SyncSelectionsFromExternalLists()
        {
            SyncFeedSelectionsFromExternal();
            SyncChannelSelectionsFromExternal();
            UpdateFeedsSelectedChannelCounts();
        }

        /// <summary>
        /// Blank ids are dropped and the rest match by ordinal equality, so a feed whose Id is
        /// empty is never selected from the list.
        /// </summary>
        private void SyncFeedSelectionsFromExternal()
        {
            var selectedFeedIds = SelectedFeedIds?.Where(s => !string.IsNullOrWhiteSpace(s)).ToHashSet() ?? new HashSet<string>();
            foreach (var f in FeedItems)
                f.SetSelectedFromExternal(selectedFeedIds.Contains(f.Id));
        }

        private void SyncChannelSelectionsFromExternal()
        {
            var selected = GetSelectedChannelNameSet();

            // Every feed's channels are set, not just the current feed's, so switching feeds shows
            // the right ticks without another sync.
            foreach (var f in FeedItems)
            {
                foreach (var ch in f.Channels)
                    ch.SetSelectedFromExternal(selected.Contains(ch.Name));
            }

            foreach (var ch in VisibleChannelItems)
                ch.SetSelectedFromExternal(selected.Contains(ch.Name));

            UpdateFeedsSelectedChannelCounts();
        }

        /// <summary>
        /// Recomputed only on the sync paths; a user toggle reaches here through the list's
        /// CollectionChanged, which re-syncs.
        /// </summary>
        private void UpdateFeedsSelectedChannelCounts()
        {
            var selected = GetSelectedChannelNameSet();
            foreach (var f in FeedItems)
                f.SetSelectedChannelsCountFromExternal(selected);
        }

        /// <summary>
        /// Blank names are dropped and the set ignores case, so "News" and "news" count as one
        /// name.
        /// </summary>
        private HashSet<string> GetSelectedChannelNameSet() =>
            SelectedChannelNames?.Where(s => !string.IsNullOrWhiteSpace(s))
                .Select(s => s)
                .ToHashSet(StringComparer.OrdinalIgnoreCase)
            ?? new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Both counts are the raw list counts, including any blank entries, and cover every feed,
        /// not only the current one.
        /// </summary>
        private void UpdateTexts()
        {
            var selectedFeedsCount = SelectedFeedIds?.Count ?? 0;
            // Replaces the "Feeds" default as soon as any sync runs; example: three ids gives
            // "Feeds (3)".
            FeedsButtonText = $"Feeds ({selectedFeedsCount})";

            var currentFeedName = CurrentFeedItem?.Name ?? "Feed";
            var selectedChannelsCount = SelectedChannelNames?.Count ?? 0;
            // Example: current feed "World" with four names listed gives "World: 4 selected"; with
            // no current feed the name shown is "Feed".
            FooterText = $"{currentFeedName}: {selectedChannelsCount} selected";
        }
    }

    /// <summary>
    /// Wraps one feed for display; its state changes raise PropertyChanged through
    /// ObservableObject.
    /// </summary>
    public sealed class FeedsSelectorFeedItem : ObservableObject
    {
        public event EventHandler? SelectionChanged;

        private bool _isSelected;
        private bool _isCurrent;
        private int _selectedChannelsCount;

        public FeedsSelectorFeedItem(FeedDefinition feed)
        {
            Id = feed.Id ?? "";
            Name = feed.Name ?? "";
            Description = feed.Description ?? "";
            // Null or blank channel names are dropped, but duplicates are kept as separate channel
            // items.
            Channels = (feed.Channels ?? Array.Empty<string>()).Where(c => !string.IsNullOrWhiteSpace(c)).Select(c => new FeedsSelectorChannelItem(c)).ToList();
        }

        public string Id { get; }
        public string Name { get; }
        public string Description { get; }

        public List<FeedsSelectorChannelItem> Channels { get; }

        /// <summary>
        /// Counts channels after the blank names were dropped, so it can be less than the feed's
        /// own channel count.
        /// </summary>
        public int TotalChannels => Channels.Count;

        public int SelectedChannelsCount
        {
            get => _selectedChannelsCount;
            private set => SetProperty(ref _selectedChannelsCount, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // SetProperty returns false when the value is unchanged, so the event fires only
                // on a real change.
                if (!SetProperty(ref _isSelected, value))
                    return;

                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set only by the selector, true for the one item that is its current feed.
        /// </summary>
        public bool IsCurrent
        {
            get => _isCurrent;
            set => SetProperty(ref _isCurrent, value);
        }

        /// <summary>
        /// Raises PropertyChanged for IsSelected so bindings update, but not SelectionChanged, so a
        /// value copied from the list is never written back to it.
        /// </summary>
        public void SetSelectedFromExternal(bool value)
        {
            SetProperty(ref _isSelected, value, nameof(IsSelected));
        }

        /// <summary>
        /// Example: channels "a" and "b" against the selector's case-blind set {"A"} gives 1; a
        /// repeated channel name counts once for each copy.
        /// </summary>
        public void SetSelectedChannelsCountFromExternal(IReadOnlySet<string> selectedChannelNames)
        {
            if (selectedChannelNames == null)
            {
                SelectedChannelsCount = 0;
                return;
            }

            var count = 0;
            foreach (var c in Channels)
            {
                if (selectedChannelNames.Contains(c.Name))
                    count++;
            }

            SelectedChannelsCount = count;
        }
    }

    /// <summary>
    /// One channel name in a feed, with the same selection flag and event pattern as the feed item.
    /// </summary>
    public sealed class FeedsSelectorChannelItem : ObservableObject
    {
        public event EventHandler? SelectionChanged;

        private bool _isSelected;

        public FeedsSelectorChannelItem(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Changes made through this setter raise SelectionChanged, and the selector writes them
        /// into SelectedChannelNames.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (!SetProperty(ref _isSelected, value))
                    return;

                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Used by the sync paths to show the list's state without raising SelectionChanged, so the
        /// list is not changed again.
        /// </summary>
        public void SetSelectedFromExternal(bool value)
        {
            SetProperty(ref _isSelected, value, nameof(IsSelected));
        }
    }
}
