/*
 * Shows every alarm held by the shared alarm manager as grid rows and turns grid commands into
 * changes on that manager. Adding and removing alarms never edits Rows directly. OnAddAlarm,
 * OnDeleteRow and OnRemoveInactive call the manager, and its ListChanged event (adds, deletes and
 * resets only) is marshalled to the UI thread to run SyncRows. SyncRows reconciles Rows against
 * GetCurrentAlarms, keeping one row object per alarm entity in _rowsByAlarm. Rows raise
 * SymbolEdited back here, where the symbol is normalized and a missing price may be filled in.
 * Column layout and the popup default are read from and saved to the component settings.
 */
using BaseUtils;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.Input;
using caltaVan.AlarmManager;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Columns;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Model;
using caltaVan.SettingsUtilityTools;
using caltaVan.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.Alarms
{
    /// <summary>
    /// Alarm Manager for the WPF shell. It is not bound to a single symbol: it lists
    /// every current alarm on the shared <see cref="AlarmManager.AlarmManager"/> and
    /// lets each be edited or removed in place.
    ///
    /// The collection is rebuilt from <see cref="AlarmManager.AlarmManager.GetCurrentAlarms"/>
    /// on the model's <see cref="AlarmManager.AlarmManager.ListChanged"/> event. Row
    /// instances are kept stable across rebuilds.
    /// </summary>
    [ComponentDeclaration(ComponentName, typeof(AlarmManagerView),
        SettingsViewType = typeof(AlarmManagerSettingsView),
        FormType = FormTypeEnum.AlarmManagerWpf,
        TypeWindows = TypeWindows.AlarmManagerWpf,
        ToolbarKey = "Alarm Settings",
        Title = ComponentLabel,
        Singleton = true,
        Aliases = $"{ComponentLabel},AlarmManager",
        DefaultWidth = 867,
        DefaultHeight = 240,
        RibbonGroup = WpfShellRibbonGroup.General)]
    public sealed class AlarmManagerViewModel : SymbolViewModel,
        ICaptionSymbolEntry,
        IZoomViewerViewModelProvider,
        IDisposable
    {
        public const string ComponentName = "AlarmManagerWpf";
        public const string ComponentLabel = "Alarm Manager";

        /// <summary>
        /// Source string given to alarms created from this component.
        /// </summary>
        private const string AlarmSource = "alarmmanager";

        private readonly AlarmManager.AlarmManager _alarmManager;
        private readonly IMarketDataProvider _marketDataProvider;
        private readonly IComponentSettings _settings;
        private readonly CompositeDisposable _disposables;

        // Rows by their underlying model entity, so the collection is kept
        // identity-stable across rebuilds.
        private readonly Dictionary<AlarmSetupEntity, AlarmDataRow> _rowsByAlarm = new Dictionary<AlarmSetupEntity, AlarmDataRow>();

        /// <summary>
        /// Built from DefaultDisplayedColumns, declared at the bottom; static fields are
        /// initialized before this instance initializer runs, so the array is ready.
        /// </summary>
        private readonly ColumnDefinitionProvider<AlarmDataRow> _columnDefinitionProvider = new ColumnDefinitionProvider<AlarmDataRow>(DefaultDisplayedColumns);
        private AlarmDataRow _selectedRow;
        /// <summary>
        /// Overwritten in the constructor from settings, with true passed as the fallback.
        /// </summary>
        private bool _defaultShowPopup = true;

        public AlarmManagerViewModel(AlarmManager.AlarmManager alarmManager, IMarketDataProvider marketDataProvider
            , RalvoLio.DataClient.Infrastructure.IUIThreadScheduler uiThreadScheduler, IComponentSettings settings)
        {
            _alarmManager = alarmManager ?? throw new ArgumentNullException(nameof(alarmManager));
            _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            ArgumentNullException.ThrowIfNull(uiThreadScheduler);

            AddAlarmCommand = new RelayCommand<string>(OnAddAlarm);
            // Delete needs a row, and Open needs a row with a non-blank symbol; SelectedRow's
            // setter re-queries both when the selection changes.
            DeleteRowCommand = new RelayCommand<AlarmDataRow>(OnDeleteRow, row => row != null);
            OpenItemCommand = new RelayCommand<AlarmDataRow>(OnOpenItem, row => !string.IsNullOrWhiteSpace(row?.Symbol));
            ActivateAllCommand = new RelayCommand(() => SetAllActive(true));
            DeactivateAllCommand = new RelayCommand(() => SetAllActive(false));
            RemoveInactiveCommand = new RelayCommand(OnRemoveInactive);

            ColumnDefinition = _columnDefinitionProvider.ColumnDefinition;
            Columns = new ObservableCollection<Column>(ColumnDefinition.Columns);

            _defaultShowPopup = _settings.ValueOf("DefaultShowPopup", true);

            // The initial fill passes selectAdded false, so existing alarms are neither selected
            // nor announced through AlarmAdded.
            SyncRows(selectAdded: false);

            // All three disposables are held together, so Dispose detaches the ListChanged handler
            // and the zoom and column-settings hooks at once.
            _disposables = new CompositeDisposable(
                // The rows collection is UI-thread data bound, so the sync is
                // marshaled onto the UI thread.
                Observable.FromEventPattern<ListChangedEventHandler, ListChangedEventArgs>(
                        h => _alarmManager.ListChanged += h, h => _alarmManager.ListChanged -= h)
                    .Select(e => e.EventArgs.ListChangedType)
                    // Changes to an existing alarm need no rebuild.
                    .Where(type => type == ListChangedType.ItemAdded
                        || type == ListChangedType.ItemDeleted
                        || type == ListChangedType.Reset)
                    .ObserveOn(uiThreadScheduler)
                    .Subscribe(type => SyncRows(selectAdded: type == ListChangedType.ItemAdded)),
                ZoomViewerViewModel.HideZoomOnDefaultScale(),
                _columnDefinitionProvider.ApplyColumnSettings(_settings.Child("Columns")));
        }

        #region Zoom

        public ZoomViewerViewModel ZoomViewerViewModel { get; } = new ZoomViewerViewModel();
        #endregion

        /// <summary>Fired after a user-initiated alarm is added and selected, so the view can scroll to it.</summary>
        public event EventHandler<AlarmDataRow> AlarmAdded;

        #region Columns

        public ColumnDefinitionViewModel ColumnDefinition { get; }
        public ObservableCollection<Column> Columns { get; }
        #endregion

        public ObservableCollection<AlarmDataRow> Rows { get; } = new ObservableCollection<AlarmDataRow>();

        #region Commands

        public IRelayCommand<string> AddAlarmCommand { get; }
        public IRelayCommand<AlarmDataRow> DeleteRowCommand { get; }
        public IRelayCommand<AlarmDataRow> OpenItemCommand { get; }
        public IRelayCommand ActivateAllCommand { get; }
        public IRelayCommand DeactivateAllCommand { get; }
        public IRelayCommand RemoveInactiveCommand { get; }

        #endregion

        public AlarmDataRow SelectedRow
        {
            get => _selectedRow;
            set
            {
                if (SetProperty(ref _selectedRow, value))
                {
                    DeleteRowCommand.NotifyCanExecuteChanged();
                    OpenItemCommand.NotifyCanExecuteChanged();

                    OnPropertyChanged(nameof(DeleteRowHeader));
                }
            }
        }

        /// <summary>
        /// A selected row with symbol "ABC" gives "Delete Alarm for ABC"; no selection or a blank
        /// symbol gives "Delete Alarm".
        /// </summary>
        public string DeleteRowHeader => string.IsNullOrWhiteSpace(SelectedRow?.Symbol)
            ? "Delete Alarm"
            : $"Delete Alarm for {SelectedRow.Symbol}";

        /// <summary>
        /// Default for the per-row <see cref="AlarmSetupEntity.ShowPopup"/> flag, applied
        /// to alarms created by <see cref="AddAlarmCommand"/> and persisted under the
        /// <c>DefaultShowPopup</c> settings key.
        /// </summary>
        public bool DefaultShowPopup
        {
            get => _defaultShowPopup;
            set
            {
                // Saved to settings only when the value actually changes.
                if (SetProperty(ref _defaultShowPopup, value))
                    _settings.Set("DefaultShowPopup", value);
            }
        }

        #region ICaptionSymbolEntry

        /// <summary>
        /// Selects the row for an alarm already on the shared manager. It never
        /// creates one; only <see cref="OnCaptionSymbolEntered"/> adds an alarm.
        /// </summary>
        public override Task ApplyContext(ISymbolContext context)
        {
            // Matching ignores case. With several alarms on one symbol, the first in row order is
            // selected; no match leaves the selection as it was.
            if (context is { Symbol: { } symbol } && !string.IsNullOrWhiteSpace(symbol))
            {
                AlarmDataRow existing = Rows.FirstOrDefault(r =>
                    string.Equals(r.Alarm.ActualSymbol, symbol, StringComparison.OrdinalIgnoreCase));
                if (existing != null)
                    SelectedRow = existing;
            }

            return Task.CompletedTask;
        }

        public void OnCaptionSymbolEntered(string symbol)
        {
            if (AddAlarmCommand.CanExecute(symbol))
                AddAlarmCommand.Execute(symbol);
        }

        #endregion

        /// <summary>
        /// Symbol changes raised while a context is being applied are ignored, so a context switch
        /// only selects a row, while a symbol entered by the user adds an alarm.
        /// </summary>
        public override void OnSymbolChanged(string symbol)
        {
            if (ApplyingContext)
                return;

            OnCaptionSymbolEntered(symbol);
        }

        /// <summary>
        /// Stops the event stream first, then unhooks and disposes every row and forgets all of
        /// them.
        /// </summary>
        public void Dispose()
        {
            _disposables.Dispose();
            foreach (AlarmDataRow row in Rows)
                DetachRow(row);
            Rows.Clear();
            _rowsByAlarm.Clear();
        }

        private void OnAddAlarm(string symbol)
        {
            if (string.IsNullOrWhiteSpace(symbol))
                return;

            string normalized = NormalizeSymbol(symbol);
            decimal last = CurrentLast(normalized);

            // New alarms start inactive, with condition Greater at the current last price, or 0 if
            // none is known. The manager's ItemAdded change then creates the row, selects it and
            // raises AlarmAdded.
            _alarmManager.Add(new AlarmSetupEntity(Guid.NewGuid(), normalized, AlarmSource, active: false, alarmPrice: last, AlarmCondition.Greater)
            {
                ShowPopup = DefaultShowPopup,
            });
        }

        private void OnDeleteRow(AlarmDataRow row)
        {
            if (row == null)
                return;

            // The index is read before removal; afterwards the selection moves to that index,
            // clamped to the last row.
            int position = Rows.IndexOf(row);
            _alarmManager.Remove(row.Alarm);

            if (Rows.Count > 0 && position >= 0)
                SelectedRow = Rows[Math.Min(position, Rows.Count - 1)];
        }

        private void OnOpenItem(AlarmDataRow row)
        {
            string symbol = row?.Alarm.ActualSymbol;
            if (string.IsNullOrWhiteSpace(symbol))
                return;

            ContextHostPublish.PublishSymbol(this, symbol);
        }

        private void SetAllActive(bool active)
        {
            foreach (AlarmDataRow row in Rows)
                row.Active = active;
        }

        private void OnRemoveInactive()
        {
            // Returns without prompting when every alarm is already active.
            if (!Rows.Any(r => !r.Alarm.Active))
                return;

            if (MessageBox.Show(
                    "All alarms not checked active will be removed from Alarm Manager. Are you sure?",
                    ComponentLabel,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // Inactive alarms are read from the manager, not from Rows, and copied with ToList so
            // removing them doesn't disturb the enumeration.
            foreach (AlarmSetupEntity alarm in _alarmManager.GetCurrentAlarms().Where(a => !a.Active).ToList())
                _alarmManager.Remove(alarm);
        }

        private void OnRowSymbolEdited(object sender, string value)
        {
            if (sender is not AlarmDataRow row)
                return;

            string normalized = NormalizeSymbol(value);
            // A blank or unchanged symbol is rejected, and the row re-notifies its symbol so the
            // edited cell is refreshed. For example, " abc " normalizes to "ABC" and counts as
            // unchanged if the alarm already holds "ABC".
            if (normalized.Length == 0 || string.Equals(normalized, row.Alarm.ActualSymbol, StringComparison.Ordinal))
            {
                row.NotifySymbolChanged();
                return;
            }

            row.Alarm.Symbol = normalized;
            // The grid menu's "Delete Alarm for ..." names the selected row's symbol.
            OnPropertyChanged(nameof(DeleteRowHeader));

            // A zero alarm price takes the new symbol's last price; a non-zero price is kept.
            if (row.Alarm.AlarmPrice == 0)
                row.AlarmPrice = CurrentLast(normalized);
        }

        private void SyncRows(bool selectAdded)
        {
            // Reconciles in two passes: rows whose alarm is gone are dropped, then the manager's
            // order is walked, moving known rows into place and inserting new ones, so Rows ends
            // in GetCurrentAlarms order.
            List<AlarmSetupEntity> current = _alarmManager.GetCurrentAlarms().ToList();
            // The set and the dictionary rely on AlarmSetupEntity's own equality, so rows follow
            // the same entities across rebuilds.
            HashSet<AlarmSetupEntity> keys = new HashSet<AlarmSetupEntity>(current);

            foreach (AlarmDataRow stale in Rows.Where(r => !keys.Contains(r.Alarm)).ToList())
            {
                DetachRow(stale);
                Rows.Remove(stale);
                _rowsByAlarm.Remove(stale.Alarm);

                // Clearing the selection keeps SelectedRow from pointing at a row that has just
                // been disposed.
                if (ReferenceEquals(SelectedRow, stale))
                    SelectedRow = null;
            }

            AlarmDataRow added = null;
            for (int i = 0; i < current.Count; i++)
            {
                AlarmSetupEntity alarm = current[i];
                if (_rowsByAlarm.TryGetValue(alarm, out AlarmDataRow row))
                {
                    // For example, manager order [B, A] over rows [A, B] moves B from index 1 to
                    // 0, after which A is already at index 1.
                    int existingAt = Rows.IndexOf(row);
                    if (existingAt != i)
                        Rows.Move(existingAt, i);
                }
                else
                {
                    row = new AlarmDataRow(alarm);
                    row.SymbolEdited += OnRowSymbolEdited;
                    _rowsByAlarm[alarm] = row;
                    Rows.Insert(i, row);
                    // If several alarms are new in one pass, only the last one inserted is
                    // selected and announced.
                    added = row;
                }
            }

            if (selectAdded && added != null)
            {
                SelectedRow = added;
                AlarmAdded?.Invoke(this, added);
            }
        }

        private void DetachRow(AlarmDataRow row)
        {
            row.SymbolEdited -= OnRowSymbolEdited;
            row.Dispose();
        }

        private decimal CurrentLast(string symbol)
        {
            // Prefers a positive last price already shown on a row with the same symbol, ignoring
            // case, before asking the market data provider.
            decimal? cached = Rows.FirstOrDefault(r =>
                    string.Equals(r.Alarm.ActualSymbol, symbol, StringComparison.OrdinalIgnoreCase) && (r.Last ?? 0M) > 0M)
                ?.Last;

            if (cached is > 0M)
                return cached.Value;

            ILevel1DataEx level1 = _marketDataProvider.GetLevel1Data(symbol, false);
            // Feed prices are rounded to 4 decimals, so 12.345678 becomes 12.3457; a missing or
            // non-positive last gives 0.
            return level1?.Last > 0 ? Math.Round(level1.Last.ToDecimal(), 4) : 0M;
        }

        private static string NormalizeSymbol(string symbol)
            => symbol.Trim().ToUpperInvariant();

        /// <summary>
        /// Column names shown by default, in display order, handed to the column provider.
        /// </summary>
        private static readonly string[] DefaultDisplayedColumns =
        [
            nameof(AlarmDataRow.Active), nameof(AlarmDataRow.Triggered), nameof(AlarmDataRow.Symbol),
            nameof(AlarmDataRow.Condition), nameof(AlarmDataRow.AlarmPrice), nameof(AlarmDataRow.ShowPopup),
            nameof(AlarmDataRow.TriggeredPrice), nameof(AlarmDataRow.Last), nameof(AlarmDataRow.DayHigh),
            nameof(AlarmDataRow.DayLow), nameof(AlarmDataRow.TriggeredTime),
        ];
    }
}
