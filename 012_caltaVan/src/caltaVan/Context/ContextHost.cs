using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core;
using caltaVan.UI.Enums;

namespace caltaVan.Context;

/// <summary>
/// The per-workspace link context: owns the letter, the composite's current
/// symbol, and the set of child models the letter drives.
/// </summary>
public sealed class ContextHost : ObservableObject, ILinkReceiver, IDisposable
{
  private readonly IContextMessageBus _bus;
  private readonly caltaVan.Services.ISymbolTitleService? _symbolTitles;
  private readonly List<object> _children = [];
  private IDisposable? _subscription;
  private IDisposable? _titleSubscription;
  /// <summary>
  /// Bumped per caption lookup; a callback whose captured number no longer matches is discarded.
  /// </summary>
  private int _titleVersion;

  private string _symbol = string.Empty;
  private string _linkGroup = ContextGroups.UngroupedName;

  /// <summary>True while this host is applying a context it received over the bus.</summary>
  public bool IsReceivingFromBus => _receivingFromBus;
  private string _baseTitle = string.Empty;
  private string _title = string.Empty;
  private string _workspaceName = string.Empty;
  private bool _showWorkspaceCaption;
  private bool _isRenaming;
  private bool _showSymbolSearch = true;
  private bool _showZoomControls;
  /// <summary>
  /// Set for the whole of ApplyAsync so the Symbol setter and child change events do not start a
  /// second apply from inside the first.
  /// </summary>
  private bool _applying;
  /// <summary>A symbol written through the setter during an apply, applied once that apply ends.</summary>
  private string? _pendingSymbol;
  private bool _receivingFromBus;
  /// <summary>
  /// Set while PublishToGroup runs so that, if the bus delivers synchronously back to this host,
  /// the echo is dropped.
  /// </summary>
  private bool _publishing;
  private bool _disposed;

  public ContextHost(IContextMessageBus bus, caltaVan.Services.ISymbolTitleService? symbolTitles = null)
  {
    _bus = bus ?? throw new ArgumentNullException(nameof(bus));
    _symbolTitles = symbolTitles;
    ZoomViewer = new() { HideDefaultControls = true };
  }

  public IReadOnlyList<object> Children => _children;

  /// <summary>The sixteen letters in dictionary order, for the LC button's menu.</summary>
  public IReadOnlyList<string> AvailableGroups => ContextGroups.Names;

  public System.Windows.Media.Brush LinkGroupBrush => ContextGroups.GetBrush(_linkGroup);

  public System.Windows.Media.Brush LinkGroupForeground => ContextGroups.GetForeground(_linkGroup);

  /// <summary>
  /// The layout asset's title. While a symbol-caption consumer is wired,
  /// <c>QueueTitleRefresh</c> appends the live symbol's title to it; without one,
  /// <see cref="Title"/> is pinned to this base.
  /// </summary>
  public string BaseTitle
  {
    get => _baseTitle;
    set
    {
      // Null becomes empty so the "base: symbol" join in QueueTitleRefresh can test IsNullOrEmpty.
      var next = value ?? string.Empty;
      if (!SetProperty(ref _baseTitle, next))
      {
        return;
      }

      // QueueTitleRefresh takes over once a symbol receiver needs a resolved caption.
      Title = next;
      QueueTitleRefresh();
    }
  }

  /// <summary>The rendered title.</summary>
  public string Title
  {
    get => _title;
    set => SetProperty(ref _title, value);
  }

  /// <summary>The saved tab name.</summary>
  public string WorkspaceName
  {
    get => _workspaceName;
    set
    {
      if (SetProperty(ref _workspaceName, value ?? string.Empty))
      {
        OnPropertyChanged(nameof(HasWorkspaceName));
        OnPropertyChanged(nameof(ShowPanelCaption));
      }
    }
  }

  public bool HasWorkspaceName => !string.IsNullOrWhiteSpace(_workspaceName);

  public bool ShowWorkspaceCaption
  {
    get => _showWorkspaceCaption;
    set => SetProperty(ref _showWorkspaceCaption, value);
  }

  public bool IsRenaming
  {
    get => _isRenaming;
    set
    {
      if (SetProperty(ref _isRenaming, value))
      {
        OnPropertyChanged(nameof(ShowPanelCaption));
      }
    }
  }

  public bool ShowPanelCaption => !HasWorkspaceName && !IsRenaming;

  /// <summary>Whether the tab header symbol picker is shown.</summary>
  public bool ShowSymbolSearch
  {
    get => _showSymbolSearch;
    set => SetProperty(ref _showSymbolSearch, value);
  }

  public caltaVan.ViewModels.ZoomViewerViewModel ZoomViewer { get; }

  public bool ShowZoomControls
  {
    get => _showZoomControls;
    set => SetProperty(ref _showZoomControls, value);
  }

  /// <summary>
  /// The active group letter. Setting it re-subscribes the host to the new
  /// group and publishes nothing, so a letter change never fans out to the group.
  /// </summary>
  public string LinkGroup
  {
    get => _linkGroup;
    set
    {
      // Any input becomes one of the sixteen letters, so " a" and "A" count as the same and do not
      // resubscribe.
      var normalized = ContextGroups.Normalize(value);
      if (!SetProperty(ref _linkGroup, normalized))
      {
        return;
      }

      // Only the subscription changes; the current symbol is not pushed, so joining a letter
      // leaves the other members' symbols alone.
      Resubscribe();
      OnPropertyChanged(nameof(LinkGroupBrush));
      OnPropertyChanged(nameof(LinkGroupForeground));
    }
  }

  /// <summary>
  /// The group's live symbol. Writing a new value outside an incoming apply
  /// applies it to the children and publishes it when a LC group is active.
  /// </summary>
  public string Symbol
  {
    get => _symbol;
    set
    {
      // During an apply the value is stored and queued; ApplyAsync applies and publishes it after
      // the current apply ends if it differs from the applied symbol.
      if (_applying || _receivingFromBus)
      {
        SetProperty(ref _symbol, value ?? string.Empty);
        _pendingSymbol = value ?? string.Empty;
        return;
      }

      // Ordinal comparison: "msft" and "MSFT" differ and both trigger an apply.
      if (string.Equals(_symbol, value, StringComparison.Ordinal))
      {
        return;
      }

      // Fire-and-forget: the setter returns before children and peers are updated.
      _ = ApplyFromLocalAsync(new SymbolContext(value ?? string.Empty, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true));
    }
  }

  /// <summary>
  /// Applies a locally originated context to the composite and publishes it
  /// (group letter permitting), even when the symbol did not change.
  /// </summary>
  public Task ApplyFromLocalAsync(IContext context, bool updateHostSymbol = true)
      => ApplyAsync(context, fromBus: false, updateHostSymbol);

  /// <summary>
  /// ILinkReceiver. Applies a bus-delivered context; ignored while this host
  /// is publishing.
  /// </summary>
  public Task ReceiveContext<T>(T context) where T : IContext
  {
    // Drops this host's own publication if the bus hands it back while publishing.
    if (_publishing)
    {
      return Task.CompletedTask;
    }

    return ApplyAsync(context, fromBus: true);
  }

  /// <summary>
  /// Binds the child models this letter drives and seeds the host symbol from
  /// the first child that is already on one.
  /// </summary>
  public void SetChildren(IReadOnlyList<object>? children)
  {
    // Detach the old children first so they stop raising changes into this host and release their
    // ContextHost back-reference.
    UnsubscribeChildren();
    _children.Clear();

    if (children is not null)
    {
      foreach (var child in children)
      {
        // Nulls and duplicate references are skipped, so each child is subscribed, and later
        // applied, once.
        if (child is not null && !_children.Contains(child))
        {
          _children.Add(child);
        }
      }
    }

    SubscribeChildren();
    // Seeding runs after subscribing, but it writes the field directly, so it neither publishes
    // nor fires child handlers.
    SeedSymbolFromChildren();
    QueueTitleRefresh();

    if (!string.IsNullOrEmpty(_symbol))
    {
      // Passing fromBus: true pushes the existing symbol to the new children without publishing it
      // to the group.
      _ = ApplyAsync(new SymbolContext(_symbol, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true), fromBus: true);
    }
  }

  public void Dispose()
  {
    if (_disposed)
    {
      return;
    }

    _disposed = true;
    CancelTitleRefresh();
    _subscription?.Dispose();
    _subscription = null;
    UnsubscribeChildren();
    _children.Clear();
  }

  public override string ToString() => string.IsNullOrEmpty(_title) ? _symbol : _title;

  private void SeedSymbolFromChildren()
  {
    if (!string.IsNullOrEmpty(_symbol))
    {
      return;
    }

    foreach (var child in _children)
    {
      // Only a non-empty symbol seeds; the first match in child order wins.
      if (child is SymbolViewModel symbolModel && !string.IsNullOrEmpty(symbolModel.Symbol))
      {
        _symbol = symbolModel.Symbol;
        OnPropertyChanged(nameof(Symbol));
        return;
      }
    }
  }

  /// <summary>
  /// Recomposes <see cref="Title"/> from the current symbol. A newer refresh
  /// supersedes an older lookup, so a stale name never lands on the caption.
  /// </summary>
  private void QueueTitleRefresh()
  {
    if (_disposed)
    {
      return;
    }

    CancelTitleRefresh();

    // A child that only takes typed caption entries does not turn on the resolved caption; the
    // base title is kept.
    if (!HasLinkedSymbolCaptionConsumer())
    {
      Title = _baseTitle;
      return;
    }

    var symbol = _symbol;
    if (string.IsNullOrWhiteSpace(symbol) || _symbolTitles is null)
    {
      Title = _baseTitle;
      return;
    }

    int version = ++_titleVersion;
    // Captured now so a callback arriving on another thread posts back to the thread that queued
    // the refresh.
    var sync = System.Threading.SynchronizationContext.Current;
    _titleSubscription = _symbolTitles.ObserveTitle(symbol).Subscribe(symbolTitle =>
    {
      void Complete()
      {
        if (version != _titleVersion || _disposed)
        {
          return;
        }

        // A blank resolved name falls back to the ticker, e.g. "Chart: IBM" rather than "Chart: ".
        if (string.IsNullOrWhiteSpace(symbolTitle))
        {
          symbolTitle = symbol;
        }

        // With an empty base the caption is just the name; otherwise "Chart" and "IBM Corp" give
        // "Chart: IBM Corp".
        Title = string.IsNullOrEmpty(_baseTitle)
            ? symbolTitle
            : $"{_baseTitle}: {symbolTitle}";
      }

      if (sync is null)
      {
        Complete();
      }
      else
      {
        sync.Post(_ => Complete(), null);
      }
    });
  }

  private void CancelTitleRefresh()
  {
    _titleSubscription?.Dispose();
    _titleSubscription = null;
  }

  private async Task ApplyAsync(IContext context, bool fromBus, bool updateHostSymbol = true)
  {
    if (_disposed || context is null)
    {
      return;
    }

    if (fromBus)
    {
      _receivingFromBus = true;
    }

    bool hostSymbolChanged = false;
    _applying = true;
    try
    {
      string? captionSymbol = null;

      if (context is ISymbolContext symbolContext)
      {
        var symbol = symbolContext.Symbol ?? string.Empty;
        // From the bus the host symbol moves only when a child shows it in the caption; locally
        // the caller's flag decides.
        bool advertiseHostSymbol = fromBus ? HasLinkedSymbolCaptionConsumer() : updateHostSymbol;
        if (advertiseHostSymbol && !string.Equals(_symbol, symbol, StringComparison.Ordinal))
        {
          _symbol = symbol;
          OnPropertyChanged(nameof(Symbol));
          hostSymbolChanged = true;
        }

        // Only a local apply that also sets the host symbol counts as typed caption entry, so a
        // bus delivery never reaches caption entries.
        if (!fromBus && updateHostSymbol)
        {
          captionSymbol = symbol;
        }
      }

      // Staying on the captured context keeps the child property writes and the finally block on
      // the UI thread.
      await ApplyToChildrenAsync(context).ConfigureAwait(true);

      if (captionSymbol is not null)
      {
        NotifyCaptionSymbolEntries(captionSymbol);
      }
    }
    finally
    {
      // Cleared before publishing, so child changes raised by a peer's reply are not mistaken for
      // re-entrancy.
      _applying = false;
      _receivingFromBus = false;
    }

    if (hostSymbolChanged)
    {
      QueueTitleRefresh();
    }

    // Bus-delivered contexts never republish, which stops a ring of linked hosts from echoing;
    // group x never publishes.
    if (!fromBus && ContextGroups.IsLinked(_linkGroup))
    {
      if (context is ISymbolContext symbolContext)
      {
        // A symbol context is republished as a fresh one; an empty symbol is not published.
        await PublishAsync(symbolContext.Symbol).ConfigureAwait(true);
      }
      else
      {
        await PublishContextAsync(context).ConfigureAwait(true);
      }
    }

    var pendingSymbol = _pendingSymbol;
    _pendingSymbol = null;
    if (pendingSymbol is not null && !(context is ISymbolContext appliedContext && string.Equals(appliedContext.Symbol ?? string.Empty, pendingSymbol, StringComparison.Ordinal)))
    {
      await ApplyFromLocalAsync(new SymbolContext(pendingSymbol, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true)).ConfigureAwait(true);
    }
  }

  private void NotifyCaptionSymbolEntries(string symbol)
  {
    if (string.IsNullOrWhiteSpace(symbol))
    {
      return;
    }

    // Iterates a snapshot because a handler may reset the children while being notified.
    foreach (var child in _children.ToArray())
    {
      if (child is ICaptionSymbolEntry entry)
      {
        entry.OnCaptionSymbolEntered(symbol);
      }
    }
  }

  private bool HasLinkedSymbolCaptionConsumer()
  {
    // Typed caption entries are excluded so they alone never pull resolved names onto the caption.
    return _children.Any(child => child is IContextReceiver<ISymbolContext> and not ICaptionSymbolEntry);
  }

  private async Task ApplyToChildrenAsync(IContext context)
  {
    // Children are applied one after another in list order, each awaited before the next starts.
    foreach (var child in _children.ToArray())
    {
      await ApplyToChildAsync(child, context).ConfigureAwait(true);
    }
  }

  private static Task ApplyToChildAsync(object child, IContext context)
  {
    if (context is ISymbolContext symbolContext)
    {
      if (child is IContextReceiver<ISymbolContext> receiver)
      {
        return receiver.ApplyContext(symbolContext);
      }

      // Interactive symbol holders may not declare the contextual receiver;
      // direct assignment preserves the same external setter behaviour.
      if (child is SymbolViewModel symbolModel)
      {
        symbolModel.Symbol = symbolContext.Symbol ?? string.Empty;
        return Task.CompletedTask;
      }
    }

    // Position and leg contexts only reach receivers of their own type; anything else falls to the
    // generic receiver.
    if (context is IPositionContext positionContext && child is IContextReceiver<IPositionContext> positionReceiver)
    {
      return positionReceiver.ApplyContext(positionContext);
    }

    if (context is IPositionLegContext positionLegContext && child is IContextReceiver<IPositionLegContext> legReceiver)
    {
      return legReceiver.ApplyContext(positionLegContext);
    }

    return ApplyReceiverFallback(child, context);
  }

  private static Task ApplyReceiverFallback(object child, IContext context)
  {
    if (child is IContextReceiver<IContext> fallback)
    {
      return fallback.ApplyContext(context);
    }

    return Task.CompletedTask;
  }

  private Task PublishAsync(string symbol)
  {
    if (string.IsNullOrEmpty(symbol))
    {
      return Task.CompletedTask;
    }

    return PublishContextAsync(new SymbolContext(symbol, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true));
  }

  private async Task PublishContextAsync(IContext context)
  {
    if (_disposed || !ContextGroups.IsLinked(_linkGroup) || context is null)
    {
      return;
    }

    _publishing = true;
    try
    {
      await _bus.PublishToGroup(new ContextGroup(_linkGroup), context).ConfigureAwait(true);
    }
    finally
    {
      _publishing = false;
    }
  }

  private void Resubscribe()
  {
    // The old subscription is dropped first, so a host is never on two letters at once.
    _subscription?.Dispose();
    _subscription = null;

    if (_disposed || !ContextGroups.IsLinked(_linkGroup))
    {
      return;
    }

    _subscription = _bus.SubscribeToGroup(new ContextGroup(_linkGroup), this);
  }

  private void SubscribeChildren()
  {
    foreach (var child in _children)
    {
      if (child is IContextHostClient client)
      {
        client.ContextHost = this;
      }

      if (child is System.ComponentModel.INotifyPropertyChanged notifier)
      {
        notifier.PropertyChanged += OnChildPropertyChanged;
      }
    }
  }

  private void UnsubscribeChildren()
  {
    foreach (var child in _children)
    {
      // Clears the back-reference only if it still points here, so a child already moved to
      // another host keeps that host.
      if (child is IContextHostClient client && ReferenceEquals(client.ContextHost, this))
      {
        client.ContextHost = null;
      }

      if (child is System.ComponentModel.INotifyPropertyChanged notifier)
      {
        notifier.PropertyChanged -= OnChildPropertyChanged;
      }
    }
  }

  /// <summary>
  /// A child that changes its own symbol drives the group: the host symbol
  /// updates and publishes to a linked group. Ignored while this host is
  /// applying or publishing a context, and for property writes that carry no
  /// new symbol.
  /// </summary>
  private void OnChildPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
  {
    if (_applying || _receivingFromBus || _publishing || _disposed)
    {
      return;
    }

    // Only a SymbolViewModel's own Symbol property drives the group; other properties and child
    // types are ignored.
    if (sender is not SymbolViewModel symbolModel || e.PropertyName != nameof(SymbolViewModel.Symbol))
    {
      return;
    }

    if (string.Equals(symbolModel.Symbol, _symbol, StringComparison.Ordinal))
    {
      return;
    }

    _ = ApplyFromLocalAsync(new SymbolContext(symbolModel.Symbol ?? string.Empty, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true));
  }
}
