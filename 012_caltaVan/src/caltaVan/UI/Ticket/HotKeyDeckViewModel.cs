/*
 * Keeps an observable copy of the provider's hot keys and rebuilds it on the dispatcher thread
 * whenever the static HotKeysManager.HotKeysUpdated event fires. Both the bound ExecuteHotkey
 * command and RaiseInvocation go through TryDispatchGlobal, which chooses between the injected
 * executor and a local Execute call. Only local executions are published to subscribers. Dispose
 * unhooks the static event, disposes the subject and makes later refreshes do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.Ticket
{
    /// <summary>
    /// Backs the 4x4 hot-key grid. Global hot keys, and the symbol's cancel and liquidate ones, go to
    /// the injected executor; all other hot keys run locally, and each result is published on
    /// HotKeyInvocations.
    /// </summary>
    public class HotKeyDeckViewModel : ObservableObject, IDisposable
    {
        private readonly IHotKeysProvider _hotKeysProvider;
        private readonly IHotKeyService _hotKeyService;
        private readonly Func<string> _symbolResolver;
        private readonly Func<Hotkey, Task<bool>> _globalHotKeyExecutor;
        private readonly Dispatcher _dispatcher;
        private readonly ObservableCollection<IHotKey> _hotKeys;
        private readonly RelayCommand<IHotKey> _hotkeyExecutionCommand;
        /// <summary>
        /// Receives one pair per local execution; hot keys handed to the global executor never
        /// appear here.
        /// </summary>
        private readonly Subject<(IHotKey hotkey, IHotKeyExecutionResult result)> _hotKeysSubject = new();
        private bool _disposed;

        private bool _isVisible = true;

        public HotKeyDeckViewModel(
            IHotKeysProvider hotKeysProvider,
            IHotKeyService hotKeyService,
            Func<string> symbolResolver,
            Func<Hotkey, Task<bool>> globalHotKeyExecutor,
            Dispatcher dispatcher)
        {
            _hotKeysProvider = hotKeysProvider ?? throw new ArgumentNullException(nameof(hotKeysProvider));
            _hotKeyService = hotKeyService ?? throw new ArgumentNullException(nameof(hotKeyService));
            _symbolResolver = symbolResolver ?? throw new ArgumentNullException(nameof(symbolResolver));
            _globalHotKeyExecutor = globalHotKeyExecutor ?? throw new ArgumentNullException(nameof(globalHotKeyExecutor));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            // Starts as a snapshot of the provider's list; later changes reach it only through
            // RefreshHotKeys.
            _hotKeys = new ObservableCollection<IHotKey>(_hotKeysProvider.HotKeys);
            _hotkeyExecutionCommand = new RelayCommand<IHotKey>(OnHotkeyInvoked, CanExecuteHotkey);
            // The static event holds a reference to this instance until Dispose removes the
            // handler.
            HotKeysManager.HotKeysUpdated += OnHotKeysUpdated;
        }

        public IObservable<(IHotKey hotkey, IHotKeyExecutionResult result)> HotKeyInvocations =>
            _hotKeysSubject.AsObservable();

        public ICommand ExecuteHotkey => _hotkeyExecutionCommand;

        public ObservableCollection<IHotKey> HotKeys
        {
            get => _hotKeys;
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public int Columns => 4;
        public int Rows => 4;

        public void RefreshHotKeys()
        {
            // Off the UI thread this re-posts itself and returns. The disposed check comes after
            // that hop, so a call queued before Dispose does nothing.
            if (!EnsureUiThread(RefreshHotKeys))
                return;

            if (_disposed)
                return;
            
            // Clears first and then adds one hot key at a time, so bound views see a reset
            // followed by individual additions.
            _hotKeys.Clear();
            foreach (var hotKey in _hotKeysProvider.HotKeys)
            {
                _hotKeys.Add(hotKey);
            }
        }


        private void OnHotKeysUpdated(object sender, EventArgs e)
        {
            if (!EnsureUiThread(() => OnHotKeysUpdated(sender, e)))
                return;

            if (_disposed)
                return;

            // The provider is refreshed first so that the rebuild reads its updated list.
            _hotKeysProvider.Refresh();
            RefreshHotKeys();
        }

        /// <summary>
        /// Returns true only when the caller is already on the dispatcher thread. False means the
        /// caller must stop: either shutdown has begun and the action is dropped, or the action has
        /// been queued to run again on the dispatcher.
        /// </summary>
        private bool EnsureUiThread(System.Action action)
        {
            if (_dispatcher.HasShutdownStarted)
                return false;

            if (_dispatcher.CheckAccess())
                return true;

            _dispatcher.BeginInvoke(action);
            return false;
        }

        private bool CanExecuteHotkey(IHotKey hotKey) => hotKey != null;

        private void OnHotkeyInvoked(IHotKey hk)
        {
            if (hk == null)
                return;

            // Only HotKeyAdapter instances carry a Hotkey that can go to the executor; every other
            // IHotKey implementation runs locally.
            if (hk is HotKeyAdapter adapter && TryDispatchGlobal(adapter.UnderlyingHotkey))
                return;

            var result = hk.Execute();
            _hotKeysSubject.OnNext((hk, result));
        }

        internal void RaiseInvocation(Hotkey hotKey)
        {
            if (hotKey == null)
                return;

            if (TryDispatchGlobal(hotKey))
                return;

            // Wraps the raw hot key so it can execute locally and be published the same way as a
            // grid key.
            var adapter = new HotKeyAdapter(hotKey, null, 0, 0);
            var result = adapter.Execute();
            _hotKeysSubject.OnNext((adapter, result));
        }

        private bool TryDispatchGlobal(Hotkey hotKey)
        {
            // The symbol's cancel and liquidate actions go the same way, with the ticket's symbol.
            if (!_hotKeyService.IsGlobalHotKey(hotKey) && hotKey.HotKeyAction is not (HotKeyAction.SymbolOrdersAction or HotKeyAction.SymbolLiquidate))
                return false;

            // The symbol is written onto the passed Hotkey itself before it is handed over; a null
            // result from the resolver becomes an empty string.
            hotKey.CurrentSymbol = _symbolResolver() ?? string.Empty;
            // The returned task is discarded, so this returns true before the executor finishes,
            // and the executor's boolean result is not read here.
            _ = _globalHotKeyExecutor(hotKey);
            return true;
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            HotKeysManager.HotKeysUpdated -= OnHotKeysUpdated;
            _hotKeysSubject.Dispose();
        }
    }
}
