/*
 * Turns the word under the caret of a templated TextBox into backend symbol searches and shows the
 * results in a popup, below a recent-symbols section fed by a provider subscription. Text flows
 * both ways between the Text property and the inner TextBox, and a reentrancy flag stops each side
 * from echoing the other. Each caret or text change pushes the current word into a debounced
 * stream whose search runs back on the dispatcher. Choosing an entry, by click or by arrow keys
 * and Enter, adds it to the bound Symbols list when that list is an IList, records it as recent,
 * cuts the typed word out of the text and resets the search state. Subscriptions live from Loaded
 * to Unloaded, and a lock-guarded cancellation source lets each new search cancel the one before
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Services;

namespace caltaVan.Controls
{
    /// <summary>
    /// A WPF <see cref="Control" /> that lets users type a symbol, search the backend, and then
    /// commit the chosen symbol into a bound collection of symbols.
    /// </summary>
    [TemplatePart(Name = PartTextBox, Type = typeof(TextBox))]
    [TemplatePart(Name = PartClearButton, Type = typeof(Button))]
    [TemplatePart(Name = PartPopup, Type = typeof(Popup))]
    public class SymbolChipTextBox : Control
    {
        /// <summary>
        /// The text box and popup parts are looked up by these names in OnApplyTemplate; a missing
        /// part leaves its field null, and the code that needs it returns early.
        /// </summary>
        public const string PartTextBox = "PART_TextBox";
        public const string PartClearButton = "PART_ClearButton";
        public const string PartPopup = "PART_Popup";
        /// <summary>
        /// Used only to center the popup on the caret: half of it, 212.5, is subtracted from the
        /// caret's x position.
        /// </summary>
        private const double PopupWidth = 425d;

        /// <summary>
        /// Registered read-only, so outside code can read and bind Items but cannot replace the
        /// collection.
        /// </summary>
        private static readonly DependencyPropertyKey ItemsPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(Items), typeof(ObservableCollection<SymbolSearchPopupItem>),
                typeof(SymbolChipTextBox), new PropertyMetadata(null));

        /// <summary>Read-only observable collection rendered inside the autocomplete popup.</summary>
        public static readonly DependencyProperty ItemsProperty = ItemsPropertyKey.DependencyProperty;

        /// <summary>Two-way bindable text tracked by this control.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(SymbolChipTextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        /// <summary>Bindable symbol collection mutated when a suggestion is committed.</summary>
        public static readonly DependencyProperty SymbolsProperty = DependencyProperty.Register(
            nameof(Symbols), typeof(IEnumerable), typeof(SymbolChipTextBox),
            new PropertyMetadata(null, OnSymbolsChanged));

        /// <summary>Placeholder text shown when the control has no content.</summary>
        public static readonly DependencyProperty PlaceHolderProperty = DependencyProperty.Register(
            nameof(PlaceHolder), typeof(string), typeof(SymbolChipTextBox), new PropertyMetadata(string.Empty));

        /// <summary>Whether the autocomplete popup is currently rendered.</summary>
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
            nameof(IsPopupOpen), typeof(bool), typeof(SymbolChipTextBox), new PropertyMetadata(false));

        /// <summary>
        /// Read-only because the value is computed by UpdateClearVisibility from Text and Symbols,
        /// and the key that can set it is private.
        /// </summary>
        private static readonly DependencyPropertyKey IsClearVisiblePropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(IsClearVisible), typeof(bool), typeof(SymbolChipTextBox),
                new PropertyMetadata(false));

        /// <summary>Whether the clear control is visible.</summary>
        public static readonly DependencyProperty IsClearVisibleProperty = IsClearVisiblePropertyKey.DependencyProperty;

        /// <summary>
        /// Points the default style key at this type, so the theme style and template for
        /// SymbolChipTextBox apply instead of the plain Control one.
        /// </summary>
        static SymbolChipTextBox()
        {
            var type = typeof(SymbolChipTextBox);
            DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
        }

        /// <summary>
        /// Latest backend results, already converted to popup items; cleared on every reset and
        /// commit, and replaced as a whole by each finished search.
        /// </summary>
        private readonly List<SymbolSearchPopupItem> _searchItems = new();
        /// <summary>
        /// The collection shown in the popup; this same instance stays in Items and is rebuilt in
        /// place by UpdateItems.
        /// </summary>
        private readonly ObservableCollection<SymbolSearchPopupItem> _items = new();
        private readonly ISymbolSearchService _symbolSearchService;
        private readonly IRecentSymbolSearchProvider _recentSymbolSearchProvider;
        private readonly ICommand _selectCommand;
        /// <summary>
        /// Carries the word under the caret into the debounced search pipeline; an empty string is
        /// pushed on each reset.
        /// </summary>
        private readonly Subject<string> _termSubject = new();
        /// <summary>
        /// Holds the search subscription, so assigning a new one, or Disposable.Empty on unload,
        /// disposes the previous subscription.
        /// </summary>
        private readonly SerialDisposable _serialDisposable = new();
        private readonly SynchronizationContextScheduler _scheduler;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Guards _cts, which GenerateSearchToken and CancelSearch both replace.
        /// </summary>
        private readonly object _ctsLock = new();

        /// <summary>
        /// Recent symbols as popup items; starts empty so UpdateItems works before the provider's
        /// first emission.
        /// </summary>
        private IReadOnlyList<SymbolSearchPopupItem> _recentList = new List<SymbolSearchPopupItem>();
        private IDisposable _recentListDisposable;
        private INotifyCollectionChanged _symbolsCollection;

        /// <summary>
        /// Source for the running search; null before the first search and after CancelSearch.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Last term sent to the backend; an equal term skips the call in PerformSearchAsync, and
        /// resetting it to empty forces the next search.
        /// </summary>
        private string _oldSearchTerm = string.Empty;
        private TextBox _textBox;
        private Popup _popup;
        /// <summary>
        /// Word under the caret at the last caret or text change, with its [start, end) range in
        /// the TextBox text kept in the two fields below; null when the caret touches no word.
        /// </summary>
        private string _activeWord;
        private int _activeWordStart;
        private int _activeWordEnd;
        /// <summary>
        /// Set while one side of the Text/TextBox pair writes the other, so the handler on the
        /// receiving side returns instead of writing back.
        /// </summary>
        private bool _syncingText;
        /// <summary>
        /// Set while a committed word is being cut out, so the text and caret events that edit
        /// raises do not start a new search.
        /// </summary>
        private bool _suppressCaretHandling;

        /// <summary>Creates the control and resolves required services from the application service provider.</summary>
        public SymbolChipTextBox()
        {
            // Items is set once to the private collection; later updates only change its contents.
            Items = _items;
            _symbolSearchService = this.Service<ISymbolSearchService>();
            _recentSymbolSearchProvider = this.Service<IRecentSymbolSearchProvider>();
            // Captures the synchronization context of the constructing thread; recent-symbol
            // updates are observed on it before they touch the popup list.
            _scheduler = new SynchronizationContextScheduler(SynchronizationContext.Current);
            // Falls back to the current thread's dispatcher when the services container is null.
            _dispatcher = RalvoLio.DataClient.ServicesProvider.Services?.GetRequiredService<Dispatcher>()
                          ?? Dispatcher.CurrentDispatcher;
            _selectCommand = new RelayCommand<SymbolSearchPopupItem>(Select);
            // The remove command is disabled for a null or empty symbol parameter.
            RemoveSymbolCommand = new RelayCommand<string>(RemoveSymbol, s => !string.IsNullOrEmpty(s));
            ClearAllCommand = new RelayCommand(ClearAll);

            // handledEventsToo is true, so arrow keys, Enter and Escape reach OnKeyDown even after
            // the inner TextBox has marked them handled.
            AddHandler(KeyDownEvent, new KeyEventHandler(OnKeyDown), true);

            // Subscriptions follow Loaded and Unloaded rather than construction, so a control
            // taken out of the tree and put back subscribes again.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>Command executed when a chip's remove button is clicked. The command parameter is the symbol string.</summary>
        public ICommand RemoveSymbolCommand { get; }

        /// <summary>Command executed when the global clear button is clicked.</summary>
        public ICommand ClearAllCommand { get; }

        /// <summary>Read-only observable collection of popup items.</summary>
        public ObservableCollection<SymbolSearchPopupItem> Items
        {
            get => (ObservableCollection<SymbolSearchPopupItem>)GetValue(ItemsProperty);
            private set => SetValue(ItemsPropertyKey, value);
        }

        /// <summary>Two-way bindable text mirrored from the inner editor.</summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>Bindable collection of committed symbols. May be <c>null</c>.</summary>
        public IEnumerable Symbols
        {
            get => (IEnumerable)GetValue(SymbolsProperty);
            set => SetValue(SymbolsProperty, value);
        }

        /// <summary>Hint text displayed when the editor is empty.</summary>
        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        /// <summary>Whether the autocomplete popup is currently open.</summary>
        public bool IsPopupOpen
        {
            get => (bool)GetValue(IsPopupOpenProperty);
            set => SetValue(IsPopupOpenProperty, value);
        }

        /// <summary>Whether the clear symbols control is visible.</summary>
        public bool IsClearVisible
        {
            get => (bool)GetValue(IsClearVisibleProperty);
            private set => SetValue(IsClearVisiblePropertyKey, value);
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            // Handlers come off the previous TextBox part first, so applying a new template leaves
            // none attached to the old part.
            DetachTextBox();

            base.OnApplyTemplate();

            _textBox = GetTemplateChild(PartTextBox) as TextBox;
            _popup = GetTemplateChild(PartPopup) as Popup;

            AttachTextBox();
            // Pushes any Text set before the template existed into the new TextBox.
            SyncTextBoxFromProperty();
            UpdateClearVisibility();
        }

        /// <inheritdoc />
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // Forwards focus to the inner editor, so focusing the control lets the user type at
            // once.
            _textBox?.Focus();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each emission from the provider replaces the recent section and rebuilds the popup
            // list.
            _recentListDisposable = _recentSymbolSearchProvider.GetAndObserveRecentSymbols()
                .ObserveOn(_scheduler)
                .Subscribe(x =>
                {
                    _recentList = x.Select(ConvertRecent).ToList();
                    UpdateItems();
                });

            // Throttle emits on a pool thread, so the search is marshalled back to the dispatcher
            // before it touches UI state and the inner TextBox. A caret move within the same word
            // sends no search; the resets send an empty term, so a word returned to passes again.
            _serialDisposable.Disposable = _termSubject
                .DistinctUntilChanged()
                .Throttle(TimeSpan.FromMilliseconds(200))
                .Subscribe(_ => _dispatcher.InvokeAsync(async () => await PerformSearchAsync()));
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Ending both subscriptions and cancelling any search in flight means a late response
            // is dropped at the token check in PerformSearchAsync.
            _recentListDisposable?.Dispose();
            _serialDisposable.Disposable = Disposable.Empty;

            CancelSearch();
        }

        /// <summary>
        /// Also runs for changes made by TextBoxOnTextChanged; the sync step then returns early
        /// because _syncingText is set.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SymbolChipTextBox)d;
            control.SyncTextBoxFromProperty();
            control.UpdateClearVisibility();
            control.HandleCaretOrTextChanged();
        }

        /// <summary>
        /// Moves the CollectionChanged handler from the old collection to the new one; a value that
        /// is not INotifyCollectionChanged updates clear visibility only when the property itself
        /// is replaced.
        /// </summary>
        private static void OnSymbolsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SymbolChipTextBox)d;
            control.DetachSymbolsCollection();
            control.AttachSymbolsCollection(e.NewValue as INotifyCollectionChanged);
            control.UpdateClearVisibility();
        }

        /// <summary>
        /// A null collection is accepted and leaves nothing attached.
        /// </summary>
        private void AttachSymbolsCollection(INotifyCollectionChanged collection)
        {
            _symbolsCollection = collection;

            if (_symbolsCollection != null)
            {
                _symbolsCollection.CollectionChanged += SymbolsOnCollectionChanged;
            }
        }

        private void DetachSymbolsCollection()
        {
            if (_symbolsCollection != null)
            {
                _symbolsCollection.CollectionChanged -= SymbolsOnCollectionChanged;
            }

            _symbolsCollection = null;
        }

        /// <summary>
        /// Keeps the clear control in step with adds and removes made anywhere, including by this
        /// control's commands.
        /// </summary>
        private void SymbolsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateClearVisibility();
        }

        /// <summary>
        /// Wires the four TextBox events that drive text sync and word tracking; DetachTextBox
        /// removes exactly these.
        /// </summary>
        private void AttachTextBox()
        {
            if (_textBox == null)
            {
                return;
            }

            _textBox.TextChanged += TextBoxOnTextChanged;
            _textBox.SelectionChanged += TextBoxOnSelectionChanged;
            _textBox.GotKeyboardFocus += TextBoxOnGotKeyboardFocus;
            _textBox.LostKeyboardFocus += TextBoxOnLostKeyboardFocus;
        }

        private void DetachTextBox()
        {
            if (_textBox == null)
            {
                return;
            }

            _textBox.TextChanged -= TextBoxOnTextChanged;
            _textBox.SelectionChanged -= TextBoxOnSelectionChanged;
            _textBox.GotKeyboardFocus -= TextBoxOnGotKeyboardFocus;
            _textBox.LostKeyboardFocus -= TextBoxOnLostKeyboardFocus;
        }

        // Pushes the Text property value down to the inner TextBox
        private void SyncTextBoxFromProperty()
        {
            // Returns while the TextBox is writing the property, so that change is not echoed back
            // into the editor.
            if (_textBox == null || _syncingText)
            {
                return;
            }

            var text = Text ?? string.Empty;

            // Equal text is left alone, so the caret and selection are not disturbed.
            if (string.Equals(_textBox.Text, text, StringComparison.Ordinal))
            {
                return;
            }

            _syncingText = true;
            try
            {
                // The caret keeps its place, clamped to the new length: caret 7 with new text
                // "AAPL" lands at 4.
                var caret = Math.Min(_textBox.CaretIndex, text.Length);
                _textBox.Text = text;
                _textBox.CaretIndex = caret;
            }
            finally
            {
                _syncingText = false;
            }
        }

        /// <summary>
        /// Ignores changes made by SyncTextBoxFromProperty or RemoveActiveWordFromText, which set
        /// _syncingText around their writes.
        /// </summary>
        private void TextBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_syncingText || _textBox == null)
            {
                return;
            }

            _syncingText = true;
            try
            {
                // SetCurrentValue changes the value without replacing a binding or other value
                // source on Text.
                SetCurrentValue(TextProperty, _textBox.Text);
            }
            finally
            {
                _syncingText = false;
            }

            UpdateClearVisibility();
            HandleCaretOrTextChanged();
        }

        /// <summary>
        /// Caret moves also re-evaluate the word, so moving into another word searches that word.
        /// </summary>
        private void TextBoxOnSelectionChanged(object sender, RoutedEventArgs e)
        {
            HandleCaretOrTextChanged();
        }

        /// <summary>
        /// Refocusing sends the current word again; a term equal to the last search only reopens
        /// the popup.
        /// </summary>
        private void TextBoxOnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            HandleCaretOrTextChanged();
        }

        /// <summary>
        /// Closing is deferred to ContextIdle, so the check runs after focus has reached its new
        /// target; focus still inside the control or inside the popup keeps it open.
        /// </summary>
        private void TextBoxOnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsKeyboardFocusWithin || _popup is { IsKeyboardFocusWithin: true })
                {
                    return;
                }

                IsPopupOpen = false;
            }), DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// Clears the text and, when Symbols is an IList, every symbol, then resets search state
        /// the same way a commit does and returns focus to the editor.
        /// </summary>
        private void ClearAll()
        {
            SetCurrentValue(TextProperty, string.Empty);

            if (Symbols is IList list)
            {
                list.Clear();
            }

            IsPopupOpen = false;
            _activeWord = null;
            _oldSearchTerm = string.Empty;
            _termSubject.OnNext(string.Empty);
            _searchItems.Clear();
            UpdateItems();
            UpdateClearVisibility();
            _textBox?.Focus();
        }

        /// <summary>
        /// Removes only the first case-insensitive match and skips entries that are not strings:
        /// removing "aapl" from ["AAPL", "MS"] leaves ["MS"].
        /// </summary>
        private void RemoveSymbol(string symbol)
        {
            // Nothing happens when Symbols is not an IList, such as a plain IEnumerable.
            if (Symbols is not IList list || string.IsNullOrEmpty(symbol))
            {
                return;
            }

            for (var i = 0; i < list.Count; i++)
            {
                if (list[i] is string existing && string.Equals(existing, symbol, StringComparison.OrdinalIgnoreCase))
                {
                    list.RemoveAt(i);
                    break;
                }
            }

            UpdateClearVisibility();
        }

        private void UpdateClearVisibility()
        {
            // Visible when there is any text or at least one symbol.
            IsClearVisible = !string.IsNullOrEmpty(Text) || HasAnySymbols();
        }

        /// <summary>
        /// Symbols is only an IEnumerable, so emptiness is tested by asking its enumerator for one
        /// element; the enumerator is disposed when it supports IDisposable.
        /// </summary>
        private bool HasAnySymbols()
        {
            if (Symbols == null)
            {
                return false;
            }

            var enumerator = Symbols.GetEnumerator();
            try
            {
                return enumerator.MoveNext();
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Works out the word under the caret and feeds it to the search stream; with no word it
        /// clears the active word and search results, cancels the running search and closes the
        /// popup.
        /// </summary>
        private void HandleCaretOrTextChanged()
        {
            // Set during RemoveActiveWordFromText, so that method's own edits are ignored.
            if (_suppressCaretHandling || _textBox == null)
            {
                return;
            }

            // Only reacts while focus is inside, so Text changes made from outside, such as
            // through a binding, neither search nor open the popup.
            if (!_textBox.IsKeyboardFocusWithin && !IsKeyboardFocusWithin)
            {
                return;
            }

            var text = _textBox.Text ?? string.Empty;
            var caret = _textBox.CaretIndex;

            // Reached for empty text or a caret with whitespace on both sides.
            if (!TryGetWordAtCaret(text, caret, out var start, out var end))
            {
                _activeWord = null;
                _oldSearchTerm = string.Empty;
                _termSubject.OnNext(string.Empty);
                CancelSearch();
                _searchItems.Clear();
                UpdateItems();
                IsPopupOpen = false;
                return;
            }

            // The range is kept so a later commit can cut exactly this word out of the text.
            _activeWordStart = start;
            _activeWordEnd = end;

            var word = text[start..end];
            _activeWord = word;

            _termSubject.OnNext(word);
        }

        /// <summary>
        /// Finds the whitespace-delimited word that ends or starts at the caret and returns its
        /// [start, end) range. In "AAPL MS", caret 6 gives 5..7 ("MS") and caret 4 gives 0..4
        /// ("AAPL"), since the character before it is L; in "A  B", caret 2 has spaces on both
        /// sides and returns false.
        /// </summary>
        internal static bool TryGetWordAtCaret(string text, int caret, out int start, out int end)
        {
            // start and end hold the raw caret, so callers get defined values even when the result
            // is false.
            start = end = caret;

            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // An out-of-range caret is clamped before it is used as an index.
            caret = Math.Clamp(caret, 0, text.Length);

            // Continues only when the character just before or just after the caret is not
            // whitespace.
            if (!(caret > 0 && !char.IsWhiteSpace(text[caret - 1]) ||
                  caret < text.Length && !char.IsWhiteSpace(text[caret])))
            {
                return false;
            }

            start = caret;
            while (start > 0 && !char.IsWhiteSpace(text[start - 1]))
            {
                start--;
            }

            end = caret;
            while (end < text.Length && !char.IsWhiteSpace(text[end]))
            {
                end++;
            }

            return end > start;
        }

        /// <summary>
        /// Runs on the dispatcher after the throttle. It reads _activeWord at that moment rather
        /// than the emitted term, so the latest word is the one searched.
        /// </summary>
        private async Task PerformSearchAsync()
        {
            var term = _activeWord;

            if (string.IsNullOrEmpty(term))
            {
                return;
            }

            // A repeated term skips the backend call and only reopens the popup, so refocusing the
            // same word shows the previous results again. After a reset the stored term is empty,
            // so a term that returns then runs a new search.
            if (string.Equals(_oldSearchTerm, term, StringComparison.Ordinal))
            {
                // Opens only while focus is inside, so a refocus-free repeat does not pop the list
                // open over other controls.
                if (_textBox is { IsKeyboardFocusWithin: true } || IsKeyboardFocusWithin)
                {
                    UpdatePopupPlacement();
                    IsPopupOpen = true;
                }

                return;
            }

            // Cancels the previous search's token before starting this one, so an older response
            // that finishes later is dropped at the IsCancellationRequested check.
            var token = GenerateSearchToken();

            // Stored before the await, so the same term arriving while the call runs takes the
            // early branch instead of calling again.
            _oldSearchTerm = term;

            var symbols = await _symbolSearchService.GetListOfSuggestedSymbols(term, token);

            // A newer search, a reset or an unload cancelled this one, and its results are
            // discarded.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Results replace the whole search section rather than adding to it.
            _searchItems.Clear();
            _searchItems.AddRange(symbols.Select(ConvertSearchResult));

            UpdateItems();

            // Results that arrive after focus has left update the list but leave the popup closed.
            if (_textBox is { IsKeyboardFocusWithin: true } || IsKeyboardFocusWithin)
            {
                UpdatePopupPlacement();
                IsPopupOpen = true;
            }
        }

        /// <summary>
        /// Places the popup below the TextBox, centered on the caret. A caret rectangle at x 100
        /// with width 0 gives caretX 100 and HorizontalOffset 100 - 212.5 = -112.5; VerticalOffset
        /// is the box height plus 4.
        /// </summary>
        private void UpdatePopupPlacement()
        {
            if (_popup == null || _textBox == null)
            {
                return;
            }

            var caret = Math.Clamp(_textBox.CaretIndex, 0, _textBox.Text?.Length ?? 0);
            var rect = _textBox.GetRectFromCharacterIndex(caret);

            // An empty rectangle leaves the previous placement unchanged.
            if (rect.IsEmpty)
            {
                return;
            }

            var caretX = rect.Left + rect.Width / 2d;

            // Relative placement measures both offsets from the TextBox's top-left corner.
            _popup.Placement = PlacementMode.Relative;
            _popup.PlacementTarget = _textBox;
            _popup.HorizontalOffset = caretX - (PopupWidth / 2d);
            _popup.VerticalOffset = _textBox.ActualHeight + 4d;
        }

        /// <summary>
        /// Rebuilds the popup list in a fixed order: a header, the recent items, a second header,
        /// then the search items. Headers carry no command and are skipped by keyboard navigation.
        /// </summary>
        private void UpdateItems()
        {
            _items.Clear();

            _items.Add(new SymbolSearchPopupItem
            {
                Type = SymbolSearchPopupItemType.Header,
                Symbol = "Recent List",
                SelectCommand = null,
            });

            foreach (var item in _recentList)
            {
                _items.Add(item);
            }

            _items.Add(new SymbolSearchPopupItem
            {
                Type = SymbolSearchPopupItemType.Header,
                Symbol = "Search Results",
                SelectCommand = null,
            });

            foreach (var item in _searchItems)
            {
                _items.Add(item);
            }
        }

        /// <summary>
        /// Up and Down move the highlight and open the popup when there is anything selectable, and
        /// are always marked handled. Enter is handled only when an item was committed, and Escape
        /// only when it closed the popup.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    NavigateBackward();
                    if (_items.Any(IsSelectable))
                    {
                        UpdatePopupPlacement();
                        IsPopupOpen = true;
                    }

                    e.Handled = true;
                    break;

                case Key.Down:
                    NavigateForward();
                    if (_items.Any(IsSelectable))
                    {
                        UpdatePopupPlacement();
                        IsPopupOpen = true;
                    }

                    e.Handled = true;
                    break;

                case Key.Enter:
                    if (ApplySelectedItem())
                    {
                        e.Handled = true;
                    }

                    break;

                case Key.Escape:
                    if (IsPopupOpen)
                    {
                        IsPopupOpen = false;
                        e.Handled = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Moves the highlight one selectable item up, wrapping from the first item, or from no
        /// highlight, to the last. With three items and the second highlighted, the first becomes
        /// highlighted.
        /// </summary>
        private void NavigateBackward()
        {
            var selectableItems = _items.Where(IsSelectable).ToList();

            if (selectableItems.Count == 0)
            {
                return;
            }

            var selected = selectableItems.FirstOrDefault(x => x.IsSelected);
            var index = selectableItems.IndexOf(selected);

            if (selected != null)
            {
                selected.IsSelected = false;
            }

            if (selected == null || index <= 0)
            {
                selectableItems[^1].IsSelected = true;
                return;
            }

            selectableItems[index - 1].IsSelected = true;
        }

        /// <summary>
        /// Moves the highlight one selectable item down, wrapping from the last item, or from no
        /// highlight, to the first.
        /// </summary>
        private void NavigateForward()
        {
            var selectableItems = _items.Where(IsSelectable).ToList();

            if (selectableItems.Count == 0)
            {
                return;
            }

            var selected = selectableItems.FirstOrDefault(x => x.IsSelected);
            var index = selectableItems.IndexOf(selected);

            if (selected != null)
            {
                selected.IsSelected = false;
            }

            if (selected == null || index >= selectableItems.Count - 1)
            {
                selectableItems[0].IsSelected = true;
                return;
            }

            selectableItems[index + 1].IsSelected = true;
        }

        /// <summary>
        /// Returns false when nothing is highlighted, leaving Enter unhandled for other handlers.
        /// </summary>
        private bool ApplySelectedItem()
        {
            var selected = _items.Where(IsSelectable).FirstOrDefault(x => x.IsSelected);

            if (selected == null)
            {
                return false;
            }

            CommitSymbol(selected);
            return true;
        }

        /// <summary>
        /// Clears every highlight first, so only the clicked item ends up highlighted; a null
        /// parameter only clears.
        /// </summary>
        private void Select(SymbolSearchPopupItem clickedItem)
        {
            foreach (var item in _items.Where(x => x.IsSelected))
            {
                item.IsSelected = false;
            }

            if (clickedItem == null)
            {
                return;
            }

            clickedItem.IsSelected = true;
            CommitSymbol(clickedItem);
        }

        /// <summary>
        /// Empty or whitespace symbols are ignored. Otherwise the trimmed symbol is added once, the
        /// entry is stored as recent, the typed word is cut out and all search state is reset.
        /// </summary>
        private void CommitSymbol(SymbolSearchPopupItem item)
        {
            var symbol = item.Symbol;

            if (string.IsNullOrWhiteSpace(symbol))
            {
                return;
            }

            TryAddSymbol(symbol.Trim());
            // Uses the item's own search entry when it has one; otherwise FindBySymbol looks one
            // up or builds a minimal one.
            _recentSymbolSearchProvider.AddRecent(item.SearchItem ?? FindBySymbol(symbol));

            RemoveActiveWordFromText();

            IsPopupOpen = false;
            _activeWord = null;
            _oldSearchTerm = string.Empty;
            _termSubject.OnNext(string.Empty);
            _searchItems.Clear();
            UpdateItems();
            UpdateClearVisibility();

            // Focus is queued back to the editor at Input priority rather than set during the
            // current click or key handling.
            Dispatcher.BeginInvoke(new Func<bool?>(() => _textBox?.Focus()), DispatcherPriority.Input);
        }

        /// <summary>
        /// Cuts the stored word range out of the editor text and puts the caret where the word
        /// began: "AAPL MS" with range 5..7 becomes "AAPL " with the caret at 5.
        /// </summary>
        private void RemoveActiveWordFromText()
        {
            if (_textBox == null)
            {
                return;
            }

            var text = _textBox.Text ?? string.Empty;
            var start = _activeWordStart;
            var end = _activeWordEnd;

            // When the stored range no longer fits the current text, the word at the caret is used
            // instead; with no such word the text is left unchanged.
            if (start < 0 || end < start || end > text.Length)
            {
                if (!TryGetWordAtCaret(text, _textBox.CaretIndex, out start, out end))
                {
                    return;
                }
            }

            var newText = text.Remove(start, end - start);

            // Both flags are set, so this write reaches the property and the editor once each, and
            // the events it raises neither sync back nor start a search.
            _suppressCaretHandling = true;
            _syncingText = true;
            try
            {
                SetCurrentValue(TextProperty, newText);
                _textBox.Text = newText;
                _textBox.CaretIndex = Math.Clamp(start, 0, newText.Length);
            }
            finally
            {
                _syncingText = false;
                _suppressCaretHandling = false;
            }
        }

        /// <summary>
        /// Adds only when no string entry matches case-insensitively, so "aapl" is not added beside
        /// "AAPL"; Symbols that is not an IList is left untouched.
        /// </summary>
        private void TryAddSymbol(string symbol)
        {
            if (Symbols is not IList list)
            {
                return;
            }

            foreach (var existing in list)
            {
                if (existing is string s && string.Equals(s, symbol, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }

            list.Add(symbol);
        }

        /// <summary>
        /// Looks in the recent list, then in the search results, case-insensitively; with no match
        /// it builds an entry with just the symbol and empty remaining fields.
        /// </summary>
        private SymbolSearchItem FindBySymbol(string symbol)
        {
            var recent = _recentList.FirstOrDefault(x => string.Equals(x.Symbol, symbol, StringComparison.OrdinalIgnoreCase));

            if (recent?.SearchItem != null)
            {
                return recent.SearchItem;
            }

            var search = _searchItems.FirstOrDefault(x => string.Equals(x.Symbol, symbol, StringComparison.OrdinalIgnoreCase));

            if (search?.SearchItem != null)
            {
                return search.SearchItem;
            }

            return new SymbolSearchItem(symbol, string.Empty, string.Empty);
        }

        /// <summary>
        /// Copies ticker, company and exchange onto a selectable popup item that keeps the source
        /// entry and the shared select command.
        /// </summary>
        private SymbolSearchPopupItem ConvertRecent(SymbolSearchItem item)
        {
            return new SymbolSearchPopupItem
            {
                Type = SymbolSearchPopupItemType.SearchResult,
                Symbol = item.Ticker,
                CompanyName = item.CompanyName,
                Exchange = item.Exchange,
                SelectCommand = _selectCommand,
                SearchItem = item,
            };
        }

        /// <summary>
        /// Same mapping as ConvertRecent, applied to backend results.
        /// </summary>
        private SymbolSearchPopupItem ConvertSearchResult(SymbolSearchItem item)
        {
            return new SymbolSearchPopupItem
            {
                Type = SymbolSearchPopupItemType.SearchResult,
                Symbol = item.Ticker,
                CompanyName = item.CompanyName,
                Exchange = item.Exchange,
                SelectCommand = _selectCommand,
                SearchItem = item,
            };
        }

        /// <summary>
        /// Headers are excluded, so navigation and Enter only ever reach entries that carry a
        /// symbol.
        /// </summary>
        private static bool IsSelectable(SymbolSearchPopupItem x)
        {
            return x.Type is SymbolSearchPopupItemType.SearchResult or SymbolSearchPopupItemType.RecentResult;
        }

        /// <summary>
        /// Cancels the previous source and returns a token from a fresh one; the lock keeps this
        /// swap from interleaving with CancelSearch.
        /// </summary>
        private CancellationToken GenerateSearchToken()
        {
            lock (_ctsLock)
            {
                _cts?.Cancel();
                _cts = new CancellationTokenSource();

                return _cts.Token;
            }
        }

        /// <summary>
        /// Cancels the running search, if any, and clears the source so the next search starts a
        /// new one.
        /// </summary>
        private void CancelSearch()
        {
            lock (_ctsLock)
            {
                _cts?.Cancel();
                _cts = null;
            }
        }
    }
}
