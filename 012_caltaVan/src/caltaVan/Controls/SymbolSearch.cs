/*
 * A WPF control that lets the user type a ticker, shows a popup of recent symbols and search
 * suggestions, and commits the chosen value to the two-way Symbol property. Each SearchTerm change
 * is pushed into a subject. After a 200 ms quiet period, SearchTermChanged runs on the dispatcher;
 * it queries the search service and rebuilds Items. Recent symbols arrive from the provider's
 * observable on the captured UI context. Both subscriptions are created on Loaded and disposed on
 * Unloaded. Setting Symbol copies it back into SearchTerm, records it as recent and rebuilds the
 * list, while Up/Down, Enter and clicks move and apply the IsSelected flag among non-header rows.
 */
using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Services;
using caltaVan.UI;
using RalvoLio.DataClient;

namespace caltaVan.Controls;

[TemplatePart(Name = PART_TextBox, Type = typeof(TextBox))]
public class SymbolSearch
  : Control
{
  public SymbolSearch()
  {
    Items = _items;
    CommandBindings.Add(new CommandBinding(SearchCommand, SearchCommandHandler));
    _symbolSearchService = this.Service<ISymbolSearchService>();
    _recentSymbolSearchProvider = this.Service<IRecentSymbolSearchProvider>();
    _selectCommand = new RelayCommand<SymbolSearchPopupItem>(Select);
    _scheduler = new SynchronizationContextScheduler(SynchronizationContext.Current!);
    _dispatcher = ServicesProvider.Services?.GetRequiredService<Dispatcher>();
    // The handler is registered with handledEventsToo set to true, so Up, Down, Enter and Escape
    // reach OnKeyDown even after the inner TextBox has marked them handled.
    AddHandler(KeyDownEvent, new KeyEventHandler(OnKeyDown), true);

    Loaded += OnLoaded;
    Unloaded += OnUnloaded;
  }

  private IReadOnlyList<SymbolSearchPopupItem> _recentList = new List<SymbolSearchPopupItem>();
  private string _oldSearchTerm = string.Empty;
  private readonly List<SymbolSearchPopupItem> _searchItems = new();
  private readonly ObservableCollection<SymbolSearchPopupItem> _items = new();
  /// <summary>
  /// Receives every SearchTerm value; only the throttled stream built in OnLoaded consumes it.
  /// </summary>
  private readonly Subject<string> _termSubject = new();
  /// <summary>
  /// Guards replacement of _cts in GenerateSearchToken.
  /// </summary>
  private readonly object _ctsLock = new();

  /// <summary>
  /// Existing subscriptions are disposed first, so a control that is loaded again, for example
  /// after being re-parented, does not end up with duplicate subscribers.
  /// </summary>
  private void OnLoaded(object sender, RoutedEventArgs e)
  {
    _recentListDisposable?.Dispose();
    _recentListDisposable = _recentSymbolSearchProvider.GetAndObserveRecentSymbols()
                                                       .ObserveOn(_scheduler)
                                                       .Subscribe(x =>
                                                       {
                                                         _recentList = x.Select(Convert).ToList();
                                                         UpdateItems();
                                                       });

    _disposable?.Dispose();
    // Throttle emits a term only after 200 ms with no newer term, and DistinctUntilChanged drops a
    // term equal to the last one emitted. Throttle emits off the UI thread, so the search is
    // posted back through the dispatcher.
    _disposable = _termSubject
                  .Throttle(TimeSpan.FromMilliseconds(200))
                  .DistinctUntilChanged()
                  .Subscribe(s => _dispatcher.InvokeAsync(async () => await SearchTermChanged()));
  }

  private void OnUnloaded(object sender, RoutedEventArgs e)
  {
    _recentListDisposable?.Dispose();
    _disposable?.Dispose();
  }

  public ObservableCollection<SymbolSearchPopupItem> Items
  {
    get => (ObservableCollection<SymbolSearchPopupItem>)GetValue(ItemsProperty);
    private set => SetValue(ItemsPropertyKey, value);
  }

  public string Symbol
  {
    get => (string)GetValue(SymbolProperty);
    set => SetValue(SymbolProperty, value);
  }

  public string SearchTerm
  {
    get => (string)GetValue(SearchTermProperty);
    set => SetValue(SearchTermProperty, value);
  }

  public bool IsPopupOpen
  {
    get => (bool)GetValue(IsPopupOpenProperty);
    set => SetValue(IsPopupOpenProperty, value);
  }

  public bool CommitSearchTermOnLostFocus
  {
    get => (bool)GetValue(CommitSearchTermOnLostFocusProperty);
    set => SetValue(CommitSearchTermOnLostFocusProperty, value);
  }

  /// <summary>
  /// Handlers are detached from the previous template's text box before the new one is looked up,
  /// so reapplying a template never leaves handlers attached twice.
  /// </summary>
  public override void OnApplyTemplate()
  {
    if (_textBox is not null)
    {
      _textBox.RemoveHandler(PreviewMouseDownEvent, new MouseButtonEventHandler(TextBoxOnMouseDown));
      _textBox.GotFocus -= SearchBoxOnGotFocus;
      _textBox.LostFocus -= SearchBoxOnLostFocus;
    }

    base.OnApplyTemplate();

    _textBox = Template.FindName(PART_TextBox, this) as TextBox;
    if (_textBox is not null)
    {
      _textBox.LostFocus += SearchBoxOnLostFocus;
      _textBox.GotFocus += SearchBoxOnGotFocus;
      _textBox.AddHandler(PreviewMouseDownEvent, new MouseButtonEventHandler(TextBoxOnMouseDown), true);
    }
  }

  /// <summary>
  /// Commits the typed text as Symbol when focus leaves. It does nothing if the option is off, if
  /// the text already equals Symbol ignoring case, or if keyboard focus is still somewhere inside
  /// this control.
  /// </summary>
  private void SearchBoxOnLostFocus(object sender, RoutedEventArgs e)
  {
    if (!CommitSearchTermOnLostFocus)
    {
      return;
    }

    if (string.Equals(SearchTerm, Symbol, StringComparison.InvariantCultureIgnoreCase))
    {
      return;
    }

    if (IsKeyboardFocusWithin)
    {
      return;
    }

    _typedEntryInProgress = false;
    Symbol = SearchTerm;
  }

  /// <summary>
  /// Redirects text typed elsewhere into the search box. It returns false for empty text, a missing
  /// or hidden text box, or a failed focus attempt. Otherwise it replaces the whole box content
  /// with the uppercased text and marks the entry as typed, so SearchTermChanged will not
  /// auto-commit it.
  /// </summary>
  public bool TryAcceptTypedText(string text)
  {
    if (string.IsNullOrEmpty(text))
    {
      return false;
    }

    // Forces the template to be applied so _textBox is found even when the control has not been
    // laid out yet.
    ApplyTemplate();
    if (_textBox is null || !_textBox.IsVisible)
    {
      return false;
    }

    _textBox.Focus();
    if (!ReferenceEquals(Keyboard.FocusedElement, _textBox))
    {
      return false;
    }

    _typedEntryInProgress = true;
    var cleanText = text.ToUpperInvariant();
    _textBox.SelectAll();
    _textBox.SelectedText = cleanText;
    // Deferred to Input priority so the caret is moved after the text replacement has been
    // processed.
    _textBox.Dispatcher.BeginInvoke(PlaceCaretAtEnd, DispatcherPriority.Input);

    return true;
  }

  private void PlaceCaretAtEnd()
  {
    if (_textBox is null)
    {
      return;
    }

    _textBox.CaretIndex = _textBox.Text?.Length ?? 0;
    _textBox.SelectionLength = 0;
  }

  /// <summary>
  /// Focus given to the control itself is forwarded to the inner text box.
  /// </summary>
  protected override void OnGotFocus(RoutedEventArgs e)
  {
    base.OnGotFocus(e);
    _textBox?.Focus();
  }

  private static void SymbolOnValueChanged(
    DependencyObject d,
    DependencyPropertyChangedEventArgs e)
  {
    ((SymbolSearch)d).SymbolChanged();
  }

  private static void SearchTermOnValueChanged(
    DependencyObject d,
    DependencyPropertyChangedEventArgs e)
  {
    ((SymbolSearch)d).UpdateTermSubject();
  }

  /// <summary>
  /// An async void handler, so any exception from the search is caught here rather than escaping to
  /// the dispatcher.
  /// </summary>
  private async void SearchCommandHandler(object sender, ExecutedRoutedEventArgs e)
  {
    try
    {
      await PerformSearch();
      IsPopupOpen = _items.Count > 0;
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Resetting _oldSearchTerm lets the same term be searched again. SetCurrentValue keeps existing
  /// bindings on SearchTerm and Symbol. Clearing Symbol runs SymbolChanged, which skips AddRecent
  /// for a null value.
  /// </summary>
  internal void ClearSearchEntry()
  {
    IsPopupOpen = false;
    _oldSearchTerm = string.Empty;
    _searchItems.Clear();
    SetCurrentValue(SearchTermProperty, null);
    SetCurrentValue(SymbolProperty, null);
    UpdateItems();
  }

  private void OnKeyDown(object sender, KeyEventArgs e)
  {
    switch (e.Key)
    {
      case Key.Up:
        NavigateBackward();
        IsPopupOpen = true;
        e.Handled = true;
        break;
      case Key.Down:
        NavigateForward();
        IsPopupOpen = true;
        e.Handled = true;
        break;
      case Key.Enter:
        _enterKeyPressed = true;
        _typedEntryInProgress = false;
        // Falls back to committing the typed text when no row is selected or the selected row
        // already equals Symbol.
        if (!ApplySelectedItem())
        {
          Symbol = SearchTerm;
        }

        _textBox?.SelectAll();
        IsPopupOpen = false;
        e.Handled = true;
        break;
      case Key.Escape:
        // If popup is open, just close it and don't propagate the event
        if (IsPopupOpen)
        {
          IsPopupOpen = false;
          e.Handled = true;
        }

        // If popup is closed, let the event bubble up (don't set Handled = true)
        break;
    }
  }

  /// <summary>
  /// Copying Symbol into SearchTerm also feeds the term subject, but the resulting
  /// SearchTermChanged returns early because the two values now match.
  /// </summary>
  private void SymbolChanged()
  {
    SearchTerm = Symbol;
    if (!string.IsNullOrEmpty(Symbol))
    {
      _recentSymbolSearchProvider.AddRecent(FindBySymbol(Symbol));
    }

    UpdateItems();
  }

  private void UpdateTermSubject()
  {
    _termSubject.OnNext(SearchTerm);
    if (_enterKeyPressed)
    {
      _enterKeyPressed = false;
    }
  }

  /// <summary>
  /// Prefers the recent list, then the current search results, using case-sensitive equality. An
  /// unknown symbol gets a new item with empty company and exchange.
  /// </summary>
  private SymbolSearchItem FindBySymbol(string symbol)
  {
    var item = _recentList.FirstOrDefault(x => x.Symbol == symbol);
    if (item?.SearchItem is not null)
    {
      return item.SearchItem;
    }

    item = _searchItems.FirstOrDefault(x => x.Symbol == symbol);
    if (item?.SearchItem is not null)
    {
      return item.SearchItem;
    }

    return new SymbolSearchItem(symbol, "", "");
  }

  /// <summary>
  /// Runs after the throttle. Empty terms and terms equal to Symbol are ignored. After searching,
  /// if the item count is not exactly one and the control has focus, only the popup is opened.
  /// Otherwise the term becomes Symbol, unless TryAcceptTypedText marked a typed entry still in
  /// progress.
  /// </summary>
  private async Task SearchTermChanged()
  {
    if (string.IsNullOrEmpty(SearchTerm))
    {
      return;
    }

    if (SearchTerm == Symbol)
    {
      return;
    }

    // Resumes on the UI context because the rest of the method reads and writes dependency
    // properties.
    await PerformSearch().ConfigureAwait(ConfigureAwaitOptions.ContinueOnCapturedContext);
    if (_items.Count != 1)
    {
      if (IsFocused || IsKeyboardFocusWithin)
      {
        IsPopupOpen = !_enterKeyPressed;
        return;
      }
    }

    if (_typedEntryInProgress)
    {
      return;
    }

    Symbol = SearchTerm;

    _textBox?.SelectAll();
  }

  /// <summary>
  /// Skips empty input and the term searched last. _oldSearchTerm is set before the await, so the
  /// same term arriving again during an in-flight call is not re-sent.
  /// </summary>
  private async Task PerformSearch()
  {
    if (string.IsNullOrEmpty(SearchTerm))
    {
      return;
    }

    if (_oldSearchTerm.Equals(SearchTerm))
    {
      return;
    }

    var token = GenerateSearchToken();
    _oldSearchTerm = SearchTerm;
    var result = await _symbolSearchService.GetListOfSuggestedSymbols(SearchTerm, token);
    // A newer search has cancelled this token, so this stale result is dropped and only the latest
    // query fills _searchItems.
    if (token.IsCancellationRequested)
    {
      return;
    }

    _searchItems.Clear();
    _searchItems.AddRange(result.Select(Convert));
    UpdateItems();
  }

  private SymbolSearchPopupItem Convert(SymbolSearchItem item)
    => new()
    {
      Type = SymbolSearchPopupItemType.SearchResult,
      Symbol = item.Ticker,
      CompanyName = item.CompanyName,
      Exchange = item.Exchange,
      SelectCommand = _selectCommand,
      SearchItem = item
    };

  /// <summary>
  /// Cancels the previous search's source and hands out a fresh token, so at most one search result
  /// is ever applied.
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

  private void SearchBoxOnGotFocus(object sender, RoutedEventArgs e)
  {
    ((TextBox)sender).SelectAll();
  }

  /// <summary>
  /// On the first click into an unfocused box, the whole text is focused and selected. Marking the
  /// click handled keeps the mouse from collapsing that selection into a caret.
  /// </summary>
  private void TextBoxOnMouseDown(object sender, MouseButtonEventArgs e)
  {
    var textBox = (TextBox)sender;

    if (textBox.IsFocused)
    {
      return;
    }

    textBox.Focus();
    textBox.SelectAll();
    e.Handled = true;
  }

  /// <summary>
  /// Rebuilds the list in a fixed order: a "Recent List" header, the recent rows, a "Search
  /// Results" header, then the results. The list therefore always holds at least the two header
  /// rows.
  /// </summary>
  private void UpdateItems()
  {
    _items.Clear();
    _items.Add(new SymbolSearchPopupItem
    {
      Type = SymbolSearchPopupItemType.Header,
      Symbol = "Recent List",
      SelectCommand = null
    });

    foreach (var item in _recentList)
    {
      _items.Add(item);
    }

    _items.Add(new SymbolSearchPopupItem
    {
      Type = SymbolSearchPopupItemType.Header,
      Symbol = "Search Results",
      SelectCommand = null
    });

    foreach (var item in _searchItems)
    {
      _items.Add(item);
    }
  }

  /// <summary>
  /// Moves selection up among non-header rows and wraps around. With three rows and index 0
  /// selected, index 2 becomes selected; with nothing selected, the last row is chosen.
  /// </summary>
  private void NavigateBackward()
  {
    List<SymbolSearchPopupItem> items = _items
                                        .Where(x => x.Type is SymbolSearchPopupItemType.Recent or SymbolSearchPopupItemType.SearchResult)
                                        .ToList();

    if (items.Count == 0)
    {
      return;
    }

    var selectedItem = items.FirstOrDefault(x => x.IsSelected);
    var index = items.IndexOf(selectedItem!);
    if (selectedItem is not null)
    {
      selectedItem.IsSelected = false;
    }

    if (selectedItem is null || index == 0)
    {
      items[^1].IsSelected = true;
    }
    else
    {
      items[index - 1].IsSelected = true;
    }
  }

  /// <summary>
  /// Moves selection down and wraps. With three rows and index 2 selected, index 0 becomes
  /// selected; with nothing selected, the first row is chosen.
  /// </summary>
  private void NavigateForward()
  {
    List<SymbolSearchPopupItem> items = _items
                                        .Where(x => x.Type is SymbolSearchPopupItemType.Recent or SymbolSearchPopupItemType.SearchResult)
                                        .ToList();

    if (items.Count == 0)
    {
      return;
    }

    var selectedItem = items.FirstOrDefault(x => x.IsSelected);
    var index = items.IndexOf(selectedItem!);
    if (selectedItem is not null)
    {
      selectedItem.IsSelected = false;
    }

    if (selectedItem is null || index == items.Count - 1)
    {
      items[0].IsSelected = true;
    }
    else
    {
      items[index + 1].IsSelected = true;
    }
  }

  /// <summary>
  /// Returns true only when it actually changed Symbol. It returns false when no row is selected or
  /// the selected row already equals Symbol.
  /// </summary>
  private bool ApplySelectedItem()
  {
    List<SymbolSearchPopupItem> items = _items
                                        .Where(x => x.Type is SymbolSearchPopupItemType.Recent or SymbolSearchPopupItemType.SearchResult)
                                        .ToList();

    var selectedItem = items.FirstOrDefault(x => x.IsSelected);
    if (selectedItem is null)
    {
      return false;
    }

    if (Symbol == selectedItem.Symbol)
    {
      return false;
    }

    _typedEntryInProgress = false;
    Symbol = selectedItem.Symbol;

    return true;
  }

  /// <summary>
  /// The rows' select command for mouse clicks. It clears every existing highlight so exactly one
  /// row is selected before applying it, then closes the popup and returns focus to the text box.
  /// </summary>
  private void Select(SymbolSearchPopupItem? clickedItem)
  {
    foreach (var item in _items.Where(x => x.IsSelected))
    {
      item.IsSelected = false;
    }

    if (clickedItem is null)
    {
      return;
    }

    clickedItem.IsSelected = true;
    ApplySelectedItem();
    IsPopupOpen = false;
    RestoreTextBoxFocus();
  }

  private void RestoreTextBoxFocus()
  {
    if (_textBox is null)
    {
      return;
    }

    WpfFocus.FocusWhenMouseIdle(_textBox);
  }

  public const string PART_TextBox = "PART_TextBox";

  /// <summary>
  /// Items is read-only to callers through its key. Symbol binds two-way by default.
  /// CommitSearchTermOnLostFocus defaults to true. The DefaultStyleKey override makes the theme
  /// style supply the template containing PART_TextBox.
  /// </summary>
  static SymbolSearch()
  {
    ItemsPropertyKey = DependencyProperty.RegisterReadOnly("Items", typeof(ObservableCollection<SymbolSearchPopupItem>), typeof(SymbolSearch), new PropertyMetadata(null));
    ItemsProperty = ItemsPropertyKey.DependencyProperty;
    SymbolProperty = DependencyProperty.Register("Symbol", typeof(string), typeof(SymbolSearch), new FrameworkPropertyMetadata(SymbolOnValueChanged) { BindsTwoWayByDefault = true });
    SearchTermProperty = DependencyProperty.Register("SearchTerm", typeof(string), typeof(SymbolSearch), new PropertyMetadata(null, SearchTermOnValueChanged));
    IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(SymbolSearch), new PropertyMetadata(false));
    CommitSearchTermOnLostFocusProperty = DependencyProperty.Register("CommitSearchTermOnLostFocus", typeof(bool), typeof(SymbolSearch), new PropertyMetadata(true));
    var type = typeof(SymbolSearch);
    DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
  }

  public static readonly RoutedUICommand SearchCommand = new("Search", "SearchCommand", typeof(SymbolSearch));
  private IDisposable? _recentListDisposable;
  private IDisposable? _disposable;
  private TextBox? _textBox;
  private readonly ISymbolSearchService _symbolSearchService;
  private readonly IRecentSymbolSearchProvider _recentSymbolSearchProvider;
  private readonly ICommand _selectCommand;
  private readonly Dispatcher? _dispatcher;
  /// <summary>
  /// Set by Enter and cleared in UpdateTermSubject.
  /// </summary>
  private bool _enterKeyPressed;
  /// <summary>
  /// True between TryAcceptTypedText and the next explicit commit; while true, SearchTermChanged
  /// never sets Symbol.
  /// </summary>
  private bool _typedEntryInProgress;
  private static readonly DependencyPropertyKey ItemsPropertyKey;
  public static readonly DependencyProperty ItemsProperty;
  public static readonly DependencyProperty SymbolProperty;
  public static readonly DependencyProperty SearchTermProperty;
  public static readonly DependencyProperty IsPopupOpenProperty;
  public static readonly DependencyProperty CommitSearchTermOnLostFocusProperty;
  /// <summary>
  /// Source of the token for the newest search; replaced under _ctsLock.
  /// </summary>
  private CancellationTokenSource? _cts;
  private readonly SynchronizationContextScheduler _scheduler;
}
