/*
 * Backs a hot key setup window: it loads a cloned copy of the persisted hot key package, lists its
 * hot keys, edits one selected or new hot key, and writes the package back through HotKeysManager.
 * ReloadData fills the route list, the rows and the deck manager from the copy. Choosing a row
 * loads the editor fields while _isLoadingEditor is set, so those assignments don't count as user
 * edits; real edits go through MarkEdited. Two flags track pending work: ValueEdited means editor
 * changes are not yet copied into the package, and IsDirty means the package differs from disk.
 * DataEntryMode (Browse, Edit, New, NewEdit) decides which commands are enabled. Apply and Ok call
 * PersistHotKeys, which first saves the editor into the package through SaveCurrentHotKey and then
 * writes the file.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.Services.HotKeys;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.HotKeyControls.HotKeyDeck;
using caltaVan.UI.HotKeysForm;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Main;
using caltaVan.UI.Util;
using caltaVan.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Types;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.HotKeyControls
{
    [ComponentDeclaration(
        "Hot Keys",
        typeof(HotKeySetupView),
        FormType = FormTypeEnum.HotKeysForm,
        TypeWindows = TypeWindows.HotKeysConfiguration,
        ToolbarKey = "Hot Keys",
        Title = "Hot Keys",
        HostType = typeof(HotKeySetupWpfComponent),
        Singleton = true,
        DisableUpdateSymbolTitle = true,
        ToolbarButtons = ToolbarButtons.MinimizeMaximize,
        RibbonGroup = WpfShellRibbonGroup.Application)]
    public class HotKeySetupViewModel : ObservableObject, IDisposable, IZoomViewerViewModelProvider, INativeWpfInitializable
    {
        /// <summary>
        /// Name of the child settings node that holds the older "ButtonPanelCollapsed" value, read
        /// only when the newer key is absent.
        /// </summary>
        private const string ButtonPanelExpandedPreferenceKey = "Preferences";
        /// <summary>
        /// Prefix shown in front of a stored route, time in force or pegged value that is not in
        /// its list; the prefixed text is added to the list so the stored value can still be
        /// displayed.
        /// </summary>
        private const string InvalidRoutePrefix = "??? ";
        /// <summary>
        /// Holds subscriptions released in Dispose; the constructor adds the zoom viewer
        /// subscription here.
        /// </summary>
        private readonly CompositeDisposable _compositeDisposable = new();
        private readonly IHotKeyService _hotKeyService;
        private readonly IRouteFeatureProvider _routeFeatureProvider;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Working copy of the package. Edits, removals and deck changes change this copy, and it
        /// reaches disk only through SaveToHotKeysFile in PersistHotKeys; ReloadData replaces it
        /// with a fresh clone.
        /// </summary>
        private HotkeysV3 _hotKeyPackage;
        private HotKeyListItemViewModel _selectedHotkey;
        private HotKeyAction _selectedAction;
        private String _keyboardShortcut = String.Empty;
        private String _hotkeyDescription = String.Empty;
        private String _statusMessage = String.Empty;
        /// <summary>
        /// True when the package copy holds changes not yet written: a hot key saved into it or a
        /// deck change.
        /// </summary>
        private Boolean _isDirty;
        /// <summary>
        /// True when editor fields differ from what has been copied into the package;
        /// SaveCurrentHotKey and the editor loads clear it.
        /// </summary>
        private Boolean _valueEdited;
        /// <summary>
        /// Set while code fills the editor, so property setters and change handlers skip MarkEdited
        /// and the setter of SelectedAction leaves the mode alone.
        /// </summary>
        private Boolean _isLoadingEditor;
        /// <summary>
        /// Guards SaveCurrentHotKey against running inside itself; while it is set,
        /// TryChangeSelection allows a selection change without saving.
        /// </summary>
        private Boolean _isSavingHotKey;
        /// <summary>
        /// Set while RefreshSetupOrderSides corrects Side, so the resulting editor state change is
        /// not taken as a user edit.
        /// </summary>
        private Boolean _isRefreshingSetupOrderSides;
        /// <summary>
        /// Stops ReloadData from running again while a reload is in progress.
        /// </summary>
        private Boolean _isReloadingData;
        private HotkeyDataEntryMode _dataEntryMode = HotkeyDataEntryMode.Browse;
        private readonly IComponentSettings _settings;
        private Boolean _isButtonPanelExpanded = true;
        /// <summary>
        /// Set during ApplyFromNode so restoring IsButtonPanelExpanded does not write the value
        /// back to settings.
        /// </summary>
        private Boolean _applyingSettings;
        /// <summary>
        /// The editor state whose PropertyChanged is hooked, kept so the handler can be removed
        /// when the state is replaced or on Dispose.
        /// </summary>
        private HotKeyEditorState _editorStateSubscriptionTarget;
        private String _cancelButtonText = "Close";

        /// <summary>
        /// Raised by Ok after a successful save and by Cancel after reloading.
        /// </summary>
        public event Action RequestClose;
        /// <summary>
        /// Raised at the end of each successful PersistHotKeys.
        /// </summary>
        public event Action Persisted;

        public ObservableCollection<HotKeyListItemViewModel> Hotkeys { get; } = new();
        public ObservableCollection<String> AvailableRoutes { get; } = new();
        public ObservableCollection<String> AvailableTimeInForces { get; } = new();
        public ObservableCollection<String> AvailablePeggedInstructions { get; } = new();
        /// <summary>
        /// Changed item by item by RefreshSetupOrderSides to match the sides allowed for the
        /// current quantity type.
        /// </summary>
        public ObservableCollection<SidesType> AvailableSetupOrderSides { get; } = new();
        public ObservableCollection<FixOrderType> AvailableSetupOrderTypes { get; } = new();
        public HotKeyButtonAppearanceViewModel ButtonAppearance { get; }
        public HotKeyDeckManagerViewModel DeckManager { get; }
        public HotKeyEditorState EditorState { get; private set; }
        public HotKeyActionEditorContext ActionEditorContext { get; private set; }
        public IReadOnlyList<HotkeyActionOption> AvailableActions { get; }
        public ZoomViewerViewModel ZoomViewerViewModel { get; } = new();

        /// <summary>
        /// Wires child view models and handlers, builds the commands and lists, and restores the
        /// panel setting; hot key data is not loaded here but in InitializeNative through
        /// FreshLoad.
        /// </summary>
        public HotKeySetupViewModel(
            IHotKeyService hotKeyService,
            IRouteFeatureProvider routeFeatureProvider,
            Dispatcher dispatcher,
            IComponentSettings settings)
        {
            this._hotKeyService = hotKeyService ?? throw new ArgumentNullException(nameof(hotKeyService));
            this._routeFeatureProvider = routeFeatureProvider ?? throw new ArgumentNullException(nameof(routeFeatureProvider));
            this._dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            this._settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.ButtonAppearance = new HotKeyButtonAppearanceViewModel();
            this.DeckManager = new HotKeyDeckManagerViewModel();
            // Any deck change marks the package dirty through OnDeckChanged.
            this.DeckManager.DeckChanged += this.OnDeckChanged;
            this.SetEditorState(new HotKeyEditorState());
            this.UpdateActionEditorContext();
            this.ButtonAppearance.PropertyChanged += this.OnButtonAppearancePropertyChanged;

            // These are CommunityToolkit RelayCommands, which do not re-check CanExecute on their
            // own, so NotifyCommandStates and NotifyPersistCommands raise CanExecuteChanged after
            // each mode or flag change.
            this.ReloadCommand = new RelayCommand(this.ReloadData);
            this.CreateNewCommand = new RelayCommand(this.CreateNew, () => this.CanModifyHotkeys);
            this.RemoveCommand = new RelayCommand(this.RemoveSelected, () => this.SelectedHotkey != null && this.CanModifyHotkeys);
            this.CloneCommand = new RelayCommand(this.CloneSelected, () => this.SelectedHotkey != null && this.CanModifyHotkeys);
            this.UndoAllChangesCommand = new RelayCommand(this.UndoAllChanges, () => this.CanPersist);
            this.ApplyCommand = new RelayCommand(this.Apply, () => this.CanPersist);
            this.OkCommand = new RelayCommand(this.Ok, () => this.CanPersist);
            this.CancelCommand = new RelayCommand(this.Cancel);
            // All actions except the EndOfGlobal and EndOfOrders values are offered, each with its
            // description text.
            this.AvailableActions = Enum.GetValues<HotKeyAction>()
                .Where(action => action != HotKeyAction.EndOfGlobal && action != HotKeyAction.EndOfOrders)
                .Select(action => new HotkeyActionOption(action, action.GetDescription()))
                .ToList();

            // A route list change triggers FreshLoad on the UI thread, which reloads the package
            // from disk.
            this._routeFeatureProvider.OnRoutesUpdated += this.OnRoutesUpdated;
            this.InitializeSetupOrderLists();
            this._compositeDisposable.Add(this.ZoomViewerViewModel.HideZoomOnDefaultScale());

            // Restores the button panel state from component settings; see ApplyFromNode for the
            // fallback order.
            this.ApplyFromNode();
        }

        public void InitializeNative(FrameworkElement view)
        {
            // The view argument is not used; loading ends in New mode with an empty editor.
            this.FreshLoad();
        }

        public HotKeyListItemViewModel SelectedHotkey
        {
            get => this._selectedHotkey;
            set
            {
                // With unsaved editor edits this tries to save them first; if that fails, the
                // setter returns without changing the selection or raising any notice.
                if (!this.TryChangeSelection(value))
                    return;
                if (!this.SetProperty(ref this._selectedHotkey, value))
                    return;
                OnPropertyChanged(nameof(this.HasSelectedHotkey));
                // Clearing the selection returns to Browse, except in New mode, where SetNewMode
                // and CloneSelected clear the selection themselves and must stay in New.
                if (value == null)
                {
                    if (this.DataEntryMode != HotkeyDataEntryMode.New)
                        this.SetBrowseMode();

                    return;
                }

                // Loading the hot key resets ValueEdited, then the mode becomes Edit.
                this.LoadEditorFromHotkey(value.Hotkey);
                this.SetEditMode();
            }
        }

        public Boolean HasSelectedHotkey => this.SelectedHotkey != null;

        public HotKeyAction SelectedAction
        {
            get => this._selectedAction;
            set
            {
                if (!this.SetProperty(ref this._selectedAction, value))
                    return;
                // A user choice of action overwrites the description and button caption with the
                // action's description text; a load keeps the stored values.
                if (!this._isLoadingEditor)
                {
                    this.HotkeyDescription = value.GetDescription();
                    this.ButtonAppearance.Caption = value.GetDescription();
                    this.MarkEdited();
                }

                OnPropertyChanged(nameof(this.IsGlobalActionSelected));
                OnPropertyChanged(nameof(this.IsButtonAppearanceEnabled));
                OnPropertyChanged(nameof(this.ActionDescription));
                this.UpdateActionEditorContext();

                // While loading, only the command states are refreshed and the mode is kept.
                if (this._isLoadingEditor)
                {
                    this.NotifyCommandStates();
                    return;
                }

                // Going back to SelectOne clears the editor into New mode; any other user choice
                // enters NewEdit, which also sets ValueEdited.
                if (value == HotKeyAction.SelectOne)
                    this.SetNewMode();
                else
                    this.SetNewEditMode();
            }
        }

        public String KeyboardShortcut
        {
            get => this._keyboardShortcut;
            set
            {
                // Like the other editor setters, only a user change marks the editor as edited.
                if (!this.SetProperty(ref this._keyboardShortcut, value))
                    return;
                if (!this._isLoadingEditor)
                    this.MarkEdited();
            }
        }

        public String HotkeyDescription
        {
            get => this._hotkeyDescription;
            set
            {
                if (this.SetProperty(ref this._hotkeyDescription, value) && !this._isLoadingEditor)
                    this.MarkEdited();
            }
        }

        public String StatusMessage
        {
            get => this._statusMessage;
            private set => this.SetProperty(ref this._statusMessage, value);
        }

        public Boolean IsDirty
        {
            get => this._isDirty;
            private set
            {
                // Persist command states follow this flag, since CanPersist reads it.
                if (this.SetProperty(ref this._isDirty, value))
                    this.NotifyPersistCommands();
            }
        }

        public Boolean IsButtonPanelExpanded
        {
            get => this._isButtonPanelExpanded;
            set
            {
                // Stored under the property name, the newer settings key that ApplyFromNode checks
                // first.
                if (this.SetProperty(ref this._isButtonPanelExpanded, value) && !this._applyingSettings)
                    this._settings.Set(nameof(this.IsButtonPanelExpanded), value);
            }
        }

        /// <summary>
        /// The user's choice to run hot keys when the key is released; saved with the global
        /// configuration at once.
        /// </summary>
        public Boolean HotKeyOnKeyUp
        {
            get => DataManager.DataManager.HotKeyOnKeyUp;
            set
            {
                // An unchanged value skips the save of the global configuration.
                if (DataManager.DataManager.HotKeyOnKeyUp == value)
                    return;
                DataManager.DataManager.HotKeyOnKeyUp = value;
                ApplicationUtils.SaveGlobalConfiguration();
                this.OnPropertyChanged();
            }
        }

        public String CancelButtonText
        {
            get => this._cancelButtonText;
            private set => this.SetProperty(ref this._cancelButtonText, value);
        }

        public HotkeyDataEntryMode DataEntryMode
        {
            get => this._dataEntryMode;
            private set => this.SetProperty(ref this._dataEntryMode, value);
        }

        /// <summary>
        /// False in New and NewEdit, which disables create, remove and clone while a new hot key is
        /// being entered.
        /// </summary>
        public Boolean CanModifyHotkeys =>
            this.DataEntryMode is HotkeyDataEntryMode.Browse or HotkeyDataEntryMode.Edit;

        /// <summary>
        /// Either unwritten package changes or pending editor edits enable Apply, Ok and Undo All.
        /// </summary>
        public Boolean CanPersist => this.IsDirty || this.ValueEdited;
        public Boolean IsGlobalActionSelected => this._hotKeyService.IsGlobalHotKey(this.SelectedAction);
        public Boolean IsButtonAppearanceEnabled => this.SelectedAction != HotKeyAction.SelectOne;

        /// <summary>
        /// The second argument tells the helper whether the list holds any hot keys.
        /// </summary>
        public String ActionDescription =>
            HotKeysManager.GetHotKeyActionDescription(this.SelectedAction, this.Hotkeys.Count > 0);

        public Boolean ValueEdited
        {
            get => this._valueEdited;
            private set
            {
                if (this.SetProperty(ref this._valueEdited, value))
                    this.NotifyPersistCommands();
            }
        }

        public ICommand ReloadCommand { get; }
        public RelayCommand CreateNewCommand { get; }
        public RelayCommand RemoveCommand { get; }
        public RelayCommand CloneCommand { get; }
        public RelayCommand UndoAllChangesCommand { get; }
        public RelayCommand ApplyCommand { get; }
        public RelayCommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// ReloadData clears IsDirty only on success; clearing it here also covers a failed or
        /// queued reload. SetNewMode then leaves an empty editor with no selection.
        /// </summary>
        public void FreshLoad()
        {
            this.ReloadData();
            this.IsDirty = false;
            this.SetNewMode();
        }

        /// <summary>
        /// Reads the newer key first; if absent, falls back to the "ButtonPanelCollapsed" value
        /// under the "Preferences" node; if neither exists the field keeps its default of true.
        /// </summary>
        private void ApplyFromNode()
        {
            this._applyingSettings = true;
            try
            {
                if (_settings.HasValue(nameof(IsButtonPanelExpanded)))
                {
                    // New key hierarchy uses typed settings API.
                    this.IsButtonPanelExpanded = _settings.ValueOf(nameof(IsButtonPanelExpanded), defaultValue: true);
                    // The return still runs the finally block, so _applyingSettings is reset.
                    return;
                }

                IComponentSettings rootSettings = _settings.Find(ButtonPanelExpandedPreferenceKey);
                if (rootSettings != null && rootSettings.HasValue("ButtonPanelCollapsed"))
                {
                    // Backward compatibility with legacy root-node storage.
                    this.IsButtonPanelExpanded = rootSettings.ValueOf("ButtonPanelCollapsed", defaultValue: true);
                }
            }
            finally
            {
                this._applyingSettings = false;
            }
        }

        /// <summary>
        /// Replaces the working copy with a fresh clone of the persisted package and rebuilds
        /// routes, rows and decks, dropping all unsaved changes. On an exception it logs, sets a
        /// status message and leaves the flags as they were.
        /// </summary>
        public void ReloadData()
        {
            // Called off the UI thread, the method queues itself on the dispatcher and returns at
            // once.
            if (!this.EnsureUiThread(this.ReloadData))
                return;
            if (this._isReloadingData)
                return;

            this._isReloadingData = true;
            try
            {
                // A clone, so edits never touch the persisted package until SaveToHotKeysFile.
                this._hotKeyPackage = HotKeysManager.ClonePersistedHotKeyPackage();
                NormalizeHotKeyPackage(this._hotKeyPackage);

                // Routes come before the rows so the route list is ready when the editor state is
                // normalized.
                this.RefreshAvailableRoutes();
                this.PopulateHotkeys();
                this.DeckManager.ReloadData(this._hotKeyPackage);

                this.StatusMessage = String.Empty;
                this.IsDirty = false;
                this.ValueEdited = false;
                this.SetBrowseMode();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                this.StatusMessage = "Failed to reload hot keys.";
            }
            finally
            {
                this._isReloadingData = false;
            }
        }

        /// <summary>
        /// Replaces null hot key and deck lists with empty ones, gives each deck a non-null hot key
        /// list and a default back color when its color text is blank, and adds one deck from
        /// HotKeysUtility when there is none.
        /// </summary>
        private static void NormalizeHotKeyPackage(HotkeysV3 hotKeyPackage)
        {
            hotKeyPackage.Hotkeys ??= new List<Hotkey>();
            hotKeyPackage.HotKeyDecks ??= new List<HotKeyDeckData>();

            foreach (HotKeyDeckData deck in hotKeyPackage.HotKeyDecks)
            {
                deck.HotKeys ??= new List<HotKeyDeckData.HotKey>();

                if (String.IsNullOrWhiteSpace(deck.BackColorString))
                    deck.BackColorString = "#3B3B3B";
            }

            if (hotKeyPackage.HotKeyDecks.Count == 0)
                hotKeyPackage.HotKeyDecks.Add(HotKeysUtility.GetHotKeyDeckData(hotKeyPackage, Guid.Empty));
        }

        /// <summary>
        /// Returns true only on the dispatcher thread. From another thread it queues the action at
        /// Normal priority and returns false, so the caller must return and let the queued call do
        /// the work. Once shutdown has started it returns false and queues nothing.
        /// </summary>
        private Boolean EnsureUiThread(Action action)
        {
            if (this._dispatcher.HasShutdownStarted)
                return false;

            if (this._dispatcher.CheckAccess())
                return true;

            this._dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            return false;
        }

        private void OnRoutesUpdated(Object sender, EventArgs e)
        {
            // Re-runs itself with the same arguments on the UI thread.
            if (!this.EnsureUiThread(() => this.OnRoutesUpdated(sender, e)))
                return;
            this.FreshLoad();
        }

        /// <summary>
        /// Removes each event handler the view model attached, so the route provider and child view
        /// models keep no reference to it.
        /// </summary>
        public void Dispose()
        {
            this._compositeDisposable.Dispose();
            this._routeFeatureProvider.OnRoutesUpdated -= this.OnRoutesUpdated;
            this.ButtonAppearance.PropertyChanged -= this.OnButtonAppearancePropertyChanged;
            this.DeckManager.DeckChanged -= this.OnDeckChanged;
            if (this._editorStateSubscriptionTarget != null)
                this._editorStateSubscriptionTarget.PropertyChanged -= this.OnEditorStatePropertyChanged;
        }

        /// <summary>
        /// Rebuilds the route list with "&lt;No Change&gt;" first, which also removes earlier
        /// prefixed invalid entries; normalizing the current editor state then adds back any it
        /// still needs.
        /// </summary>
        private void RefreshAvailableRoutes()
        {
            this.AvailableRoutes.Clear();
            this.AvailableRoutes.Add("<No Change>");
            foreach (String route in this._routeFeatureProvider.AllRoutesNames())
                this.AvailableRoutes.Add(route);
            this.NormalizeSetupOrderSelections(this.EditorState);
        }

        /// <summary>
        /// Time in force displays are sorted alphabetically after "&lt;No Change&gt;"; the pegged
        /// list is fixed. The order type list has no "&lt;No Change&gt;" entry.
        /// </summary>
        private void InitializeSetupOrderLists()
        {
            this.AvailableTimeInForces.Clear();
            this.AvailableTimeInForces.Add("<No Change>");
            foreach (String timeInForce in TimeInForceHelper.AllDisplays().OrderBy(x => x))
                this.AvailableTimeInForces.Add(timeInForce);

            this.AvailablePeggedInstructions.Clear();
            this.AvailablePeggedInstructions.Add("<No Change>");
            this.AvailablePeggedInstructions.Add("MID");
            this.AvailablePeggedInstructions.Add("PRIME");
            this.AvailablePeggedInstructions.Add("MARKET");

            this.AvailableSetupOrderTypes.Clear();
            // Distinct removes repeated values that Enum.GetValues returns for aliased enum
            // members; two order types are left out of the list.
            foreach (FixOrderType orderType in Enum.GetValues<FixOrderType>().Distinct())
            {
                if (orderType == FixOrderType.Cl_Order_Offset_Pegged || orderType == FixOrderType.LimitOnClose)
                    continue;
                this.AvailableSetupOrderTypes.Add(orderType);
            }

            this.RefreshSetupOrderSides(this.EditorState);

            this.NormalizeSetupOrderSelections(this.EditorState);
        }

        /// <summary>
        /// Limits Side to the sides allowed for the quantity type, falling back to the first
        /// allowed side. The list is changed in place: disallowed items are removed and missing
        /// ones inserted in order. Example: going from Position to BuyPower, the list [NoChange,
        /// Sell, Cover] loses Sell and Cover, then gains Buy at 1 and SellShort at 2, and a Side of
        /// Sell becomes NoChange.
        /// </summary>
        private void RefreshSetupOrderSides(HotKeyEditorState editorState)
        {
            var orderedSides = GetSetupOrderSidesForQuantityType(editorState.QuantityType).ToList();
            var selectedSide = orderedSides.Contains(editorState.Side)
                ? editorState.Side
                : orderedSides[0];

            this._isRefreshingSetupOrderSides = true;
            try
            {
                // The assignment happens under _isRefreshingSetupOrderSides, so
                // OnEditorStatePropertyChanged does not mark an edit.
                if (editorState.Side != selectedSide)
                    editorState.Side = selectedSide;

                // Walks backwards so removals do not shift indexes still to be visited.
                for (Int32 index = this.AvailableSetupOrderSides.Count - 1; index >= 0; index--)
                {
                    if (!orderedSides.Contains(this.AvailableSetupOrderSides[index]))
                        this.AvailableSetupOrderSides.RemoveAt(index);
                }

                foreach (SidesType side in orderedSides)
                {
                    if (!this.AvailableSetupOrderSides.Contains(side))
                        this.AvailableSetupOrderSides.Insert(
                            FindSetupOrderSideInsertIndex(side, orderedSides, this.AvailableSetupOrderSides),
                            side);
                }
            }
            finally
            {
                this._isRefreshingSetupOrderSides = false;
            }
        }

        /// <summary>
        /// Finds where to insert a side so the list keeps the allowed order: it looks back for the
        /// nearest earlier side already present and places it after that one, or at 0 if none is.
        /// Example: ordered [NoChange, Buy, SellShort], current [NoChange], inserting Buy returns
        /// 1.
        /// </summary>
        private static Int32 FindSetupOrderSideInsertIndex(
            SidesType side,
            IReadOnlyList<SidesType> orderedSides,
            ObservableCollection<SidesType> current)
        {
            var orderedIndex = orderedSides.IndexOf(side);
            for (Int32 index = orderedIndex - 1; index >= 0; index--)
            {
                var sideBefore = orderedSides[index];
                var existingIndex = current.IndexOf(sideBefore);
                if (existingIndex >= 0)
                    return existingIndex + 1;
            }

            return 0;
        }

        /// <summary>
        /// Any quantity type not listed allows every enum side, with the first enum value as
        /// fallback.
        /// </summary>
        private static IReadOnlyList<SidesType> GetSetupOrderSidesForQuantityType(QuantityType quantityType)
        {
            return quantityType switch
            {
                QuantityType.Position => new[] { SidesType.NoChange, SidesType.Sell, SidesType.Cover },
                QuantityType.BuyPower => new[] { SidesType.NoChange, SidesType.Buy, SidesType.SellShort },
                QuantityType.LocateAvailable => new[] { SidesType.NoChange, SidesType.SellShort },
                _ => Enum.GetValues<SidesType>()
            };
        }

        private void NormalizeSetupOrderSelections(HotKeyEditorState editorState)
        {
            this.NormalizeSetupOrderStringSelection(
                editorState.Route,
                value => editorState.Route = value,
                this.AvailableRoutes);
            this.NormalizeSetupOrderStringSelection(
                editorState.TimeInForce,
                value => editorState.TimeInForce = value,
                this.AvailableTimeInForces);
            this.NormalizeSetupOrderStringSelection(
                editorState.PeggedInstructions,
                value => editorState.PeggedInstructions = value,
                this.AvailablePeggedInstructions);
        }

        /// <summary>
        /// Null, empty or "&lt;No Change&gt;" becomes "&lt;No Change&gt;"; a value in the list is
        /// kept; a value already carrying the prefix is kept as is. Otherwise the prefixed text is
        /// added to the list once and assigned. Example: a stored route "ABC" missing from the
        /// routes becomes "??? ABC".
        /// </summary>
        private void NormalizeSetupOrderStringSelection(
            String value,
            Action<String> assign,
            ObservableCollection<String> availableItems)
        {
            if (String.IsNullOrEmpty(value) || value == "<No Change>")
            {
                assign("<No Change>");
                return;
            }

            if (availableItems.Contains(value))
                return;

            if (value.StartsWith(InvalidRoutePrefix, StringComparison.Ordinal))
                return;

            var invalidDisplay = InvalidRoutePrefix + value;
            if (!availableItems.Contains(invalidDisplay))
                availableItems.Add(invalidDisplay);
            assign(invalidDisplay);
        }

        /// <summary>
        /// Same handling as the string selections but checked only against AvailableRoutes; "&lt;No
        /// Change&gt;" passes because it is in that list, and there is no separate case for text
        /// that already has the prefix.
        /// </summary>
        private void NormalizeLiquidateRoute(HotKeyEditorState editorState)
        {
            var stored = editorState.LiquidateRoute;
            if (String.IsNullOrEmpty(stored))
            {
                editorState.LiquidateRoute = "<No Change>";
                return;
            }

            if (this.AvailableRoutes.Contains(stored))
                return;

            var invalidDisplay = InvalidRoutePrefix + stored;
            if (!this.AvailableRoutes.Contains(invalidDisplay))
                this.AvailableRoutes.Add(invalidDisplay);
            editorState.LiquidateRoute = invalidDisplay;
        }

        /// <summary>
        /// One row per hot key in package order; each row wraps the same Hotkey object held in the
        /// package.
        /// </summary>
        private void PopulateHotkeys()
        {
            this.Hotkeys.Clear();
            if (this._hotKeyPackage == null)
                return;

            foreach (Hotkey hotkey in this._hotKeyPackage.Hotkeys ?? new List<Hotkey>())
                this.Hotkeys.Add(new HotKeyListItemViewModel(hotkey));
        }

        /// <summary>
        /// Fills the editor from a hot key under the loading guard. Unlike RestoreEditorFromHotkey
        /// it builds a new editor state, normalizes it, then swaps it in through SetEditorState so
        /// the change handler moves to the new object.
        /// </summary>
        private void LoadEditorFromHotkey(Hotkey hotkey)
        {
            this._isLoadingEditor = true;
            try
            {
                // Set first, so the action setter runs while loading and refreshes the editor
                // context without overwriting description or caption.
                this.SelectedAction = hotkey.HotKeyAction;
                this.KeyboardShortcut = hotkey.DisplayAs;
                this.HotkeyDescription = hotkey.Description;
                this.ButtonAppearance.LoadFrom(hotkey);
                var newState = new HotKeyEditorState();
                newState.LoadFrom(hotkey);
                this.NormalizeLiquidateRoute(newState);
                this.NormalizeSetupOrderSelections(newState);
                this.RefreshSetupOrderSides(newState);
                this.SetEditorState(newState);
                this.UpdateActionEditorContext();
                this.ValueEdited = false;
            }
            finally
            {
                this._isLoadingEditor = false;
            }
        }

        /// <summary>
        /// Resets all editor fields to a blank SelectOne entry under the loading guard, so nothing
        /// counts as an edit.
        /// </summary>
        private void ClearEditor()
        {
            this._isLoadingEditor = true;
            try
            {
                this.ButtonAppearance.Reset();
                this.SetEditorState(new HotKeyEditorState());
                this.SelectedAction = HotKeyAction.SelectOne;
                this.KeyboardShortcut = String.Empty;
                this.HotkeyDescription = String.Empty;
                this.UpdateActionEditorContext();
                this.ValueEdited = false;
            }
            finally
            {
                this._isLoadingEditor = false;
            }
        }

        private void CreateNew()
        {
            this.SetNewMode();
        }

        /// <summary>
        /// Fills the editor from the selected hot key but with no selection, so the next save
        /// creates a new hot key with a new Id. The mode is set to New before the selection is
        /// cleared so the setter does not drop back to Browse.
        /// </summary>
        private void CloneSelected()
        {
            if (this.SelectedHotkey == null)
                return;

            var hotkey = this.SelectedHotkey.Hotkey;
            this.DataEntryMode = HotkeyDataEntryMode.New;
            this.SelectedHotkey = null;
            // The selection stays when pending edits could not be saved; the clone is then
            // abandoned.
            if (this.SelectedHotkey != null)
                return;

            this.LoadEditorFromHotkey(hotkey);
            this.SetNewEditMode();
        }

        /// <summary>
        /// After a Yes, removes the hot key from the package, every deck and the list, then writes
        /// to disk at once. If writing fails, ReloadData brings back the persisted package, which
        /// still holds the hot key, and the editor returns to New mode.
        /// </summary>
        private void RemoveSelected()
        {
            if (this.SelectedHotkey == null || this._hotKeyPackage == null)
                return;

            var hotkey = this.SelectedHotkey.Hotkey;
            var confirm = MessageBox.Show(
                $"Are you sure you want to remove the HotKey [{hotkey.Description}]?",
                "Confirmation",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);
            if (confirm != MessageBoxResult.Yes)
                return;

            HotKeyPackageMutator.RemoveHotKey(this._hotKeyPackage, hotkey.Id);
            this.DeckManager.RemoveHotKeyFromDecks(hotkey.Id);
            this.DeckManager.RefreshCatalog();
            this.Hotkeys.Remove(this.SelectedHotkey);
            this.SelectedHotkey = null;
            this.SetNewMode();
            if (!this.PersistHotKeys())
            {
                if (String.IsNullOrEmpty(this.StatusMessage))
                    this.StatusMessage = "Failed to save hot keys after removal.";
                this.ReloadData();
                this.SetNewMode();
            }
        }

        /// <summary>
        /// Reverts only the editor: back to the selected hot key's stored values, or blank when
        /// nothing is selected.
        /// </summary>
        private void UndoEdits()
        {
            if (this.SelectedHotkey != null)
            {
                this.RestoreEditorFromHotkey(this.SelectedHotkey.Hotkey);
            }
            else
            {
                this.ClearEditor();
            }

            this.ValueEdited = false;
            this.StatusMessage = String.Empty;
            this.NotifyCommandStates();
        }

        /// <summary>
        /// Reloads into the existing editor state object, so EditorState's change notice is raised
        /// by hand since the reference does not change. ValueEdited is left for the caller to
        /// reset.
        /// </summary>
        private void RestoreEditorFromHotkey(Hotkey hotkey)
        {
            this._isLoadingEditor = true;
            try
            {
                this.SelectedAction = hotkey.HotKeyAction;
                this.KeyboardShortcut = hotkey.DisplayAs;
                this.HotkeyDescription = hotkey.Description;
                this.ButtonAppearance.LoadFrom(hotkey);
                this.EditorState.LoadFrom(hotkey);
                this.NormalizeLiquidateRoute(this.EditorState);
                this.NormalizeSetupOrderSelections(this.EditorState);
                this.RefreshSetupOrderSides(this.EditorState);
                this.OnPropertyChanged(nameof(this.EditorState));
                this.UpdateActionEditorContext();
            }
            finally
            {
                this._isLoadingEditor = false;
            }
        }

        /// <summary>
        /// Reloads the persisted package and then reselects the hot key that was selected, matched
        /// by Id. If there was no selection or the Id no longer exists, the editor is cleared.
        /// </summary>
        private void UndoAllChanges()
        {
            if (!this.CanPersist)
                return;

            Guid? previousSelectionId = this.SelectedHotkey?.Hotkey.Id;
            this.ValueEdited = false;
            this.ReloadData();
            this.StatusMessage = String.Empty;

            if (!previousSelectionId.HasValue)
            {
                this.SelectHotkeySilently(null);
                this.ClearEditor();
                return;
            }

            Guid targetId = previousSelectionId.Value;
            HotKeyListItemViewModel match =
                this.Hotkeys.FirstOrDefault(h => h.Hotkey.Id == targetId);
            if (match is null)
            {
                this.SelectHotkeySilently(null);
                this.ClearEditor();
                return;
            }

            this.SelectHotkeySilently(null);
            // The selection is first cleared silently, then set at Loaded priority, so it runs
            // later, after dispatcher work of higher priority.
            this._dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => this.SelectedHotkey = match));
        }

        /// <summary>
        /// On failure the status message keeps the error set by the save or validation.
        /// </summary>
        private void Apply()
        {
            if (this.PersistHotKeys())
                this.StatusMessage = String.Empty;
        }

        /// <summary>Saves as Apply does, then closes the window; a failed save keeps it open.</summary>
        private void Ok()
        {
            if (this.PersistHotKeys())
                this.RequestClose?.Invoke();
        }

        private void Cancel()
        {
            // The prompt appears only when there is something to persist; a No keeps the window
            // open with all changes.
            if (this.CanPersist && MessageBox.Show(
                "You have unsaved changes to one or more HotKeys and/or to a HotKey Deck. If you cancel, you will lose these changes. Do you want to cancel now?",
                "Confirmation",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // In New or Browse mode the editor is reverted first; ReloadData then drops any
            // unwritten package changes before the window closes.
            if (this.DataEntryMode is HotkeyDataEntryMode.New or HotkeyDataEntryMode.Browse)
                this.UndoEdits();

            this.ReloadData();
            this.RequestClose?.Invoke();
        }

        /// <summary>
        /// Copies pending editor work into the package when needed, commits the current deck and
        /// writes the file. A validation failure returns false before anything is written. Example:
        /// saving a new hot key selects its row silently, which sets Edit mode, so the mode check
        /// below moves to Browse and the editor is reloaded from the saved entity.
        /// </summary>
        private Boolean PersistHotKeys()
        {
            if (this._hotKeyPackage == null)
                return false;

            try
            {
                if (this.ShouldSaveCurrentHotKeyBeforePersist() && !this.SaveCurrentHotKey())
                    return false;

                this.DeckManager.CommitCurrentDeck();
                HotKeysManager.SaveToHotKeysFile(this._hotKeyPackage);
                this.IsDirty = false;
                // Browse and Edit end in Browse; New and NewEdit end in New, which clears the
                // editor.
                if (this.DataEntryMode is HotkeyDataEntryMode.Browse or HotkeyDataEntryMode.Edit)
                    this.SetBrowseMode();
                else
                    this.SetNewMode();

                if (this.SelectedHotkey != null && this.DataEntryMode != HotkeyDataEntryMode.New)
                    this.RefreshEditorStateFromSelectedHotkey();
                else
                    this.ValueEdited = false;

                // Global hot keys are registered again only when the main form is a BaseMain; then
                // the static HotKeysUpdated event is raised with a null sender.
                if (DataManager.DataManager.MainForm is BaseMain mainForm)
                    mainForm.RegisterGlobalHotKeys();
                HotKeysManager.HotKeysUpdated?.Invoke(null, EventArgs.Empty);
                this.Persisted?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                this.StatusMessage = "Failed to save hot keys.";
            }

            return false;
        }

        /// <summary>
        /// Validates the editor against the package and the selected hot key, with the validator's
        /// message shown on failure. With no selection it creates a hot key with a new Id and Name
        /// from the caption, adds it to the package and list and selects it silently; otherwise it
        /// updates the selected hot key in place. Either way the package is now dirty.
        /// </summary>
        private Boolean SaveCurrentHotKey()
        {
            if (this._hotKeyPackage == null || this._isSavingHotKey)
                return false;

            this._isSavingHotKey = true;
            try
            {
                if (!HotKeySetupValidator.TryValidate(
                        this.SelectedAction,
                        this.KeyboardShortcut,
                        this.HotkeyDescription,
                        this.EditorState,
                        this._hotKeyPackage,
                        this.SelectedHotkey?.Hotkey,
                        out var validationError))
                {
                    this.StatusMessage = validationError;
                    return false;
                }

                if (this.SelectedHotkey == null)
                {
                    var newHotkey = new Hotkey
                    {
                        Description = this.HotkeyDescription,
                        DisplayAs = this.KeyboardShortcut,
                        Id = Guid.NewGuid(),
                        HotKeyAction = this.SelectedAction,
                        HotKeyButtonPrimitive = new HotKeyButtonPrimitive(),
                        Name = this.ButtonAppearance.Caption,
                    };
                    this.ButtonAppearance.ApplyTo(newHotkey);
                    this.EditorState.ApplyTo(newHotkey, this.SelectedAction);
                    // The entity's own Validate runs after all values are applied.
                    newHotkey.Validate();
                    this._hotKeyPackage.Hotkeys.Add(newHotkey);
                    var row = new HotKeyListItemViewModel(newHotkey);
                    this.Hotkeys.Add(row);
                    this.DeckManager.RefreshCatalog();
                    this.ValueEdited = false;
                    // Selects silently, so TryChangeSelection does not run and no second save is
                    // tried.
                    this.SelectHotkeySilently(row);
                }
                else
                {
                    var hotkey = this.SelectedHotkey.Hotkey;
                    hotkey.DisplayAs = this.KeyboardShortcut;
                    hotkey.Description = this.HotkeyDescription;
                    hotkey.HotKeyAction = this.SelectedAction;
                    hotkey.HotKeyButtonPrimitive ??= new HotKeyButtonPrimitive();
                    this.ButtonAppearance.ApplyTo(hotkey);
                    this.EditorState.ApplyTo(hotkey, this.SelectedAction);
                    hotkey.Validate();
                    // The row and the deck buttons show the updated entity without a rebuild.
                    this.SelectedHotkey.RefreshFromEntity();
                    this.DeckManager.UpdateHotKeyAppearance(hotkey.Id);
                }

                this.ValueEdited = false;
                this.IsDirty = true;
                this.StatusMessage = String.Empty;
                return true;
            }
            finally
            {
                this._isSavingHotKey = false;
            }
        }

        /// <summary>
        /// Allows the change when the selection is unchanged, a save is in progress or there are no
        /// pending edits; otherwise the edits must save into the package first, and a failed save
        /// blocks the change.
        /// </summary>
        private Boolean TryChangeSelection(HotKeyListItemViewModel nextSelection)
        {
            if (ReferenceEquals(nextSelection, this._selectedHotkey))
                return true;
            if (this._isSavingHotKey || !this.ValueEdited)
                return true;

            return this.SaveCurrentHotKey();
        }

        /// <summary>
        /// Sets the selection without TryChangeSelection, so no save is attempted. The change
        /// notice carries this method's name instead of SelectedHotkey, so bindings on
        /// SelectedHotkey are not told by this call.
        /// </summary>
        private void SelectHotkeySilently(HotKeyListItemViewModel value)
        {
            if (!this.SetProperty(ref this._selectedHotkey, value, nameof(this.SelectHotkeySilently)))
                return;

            this.OnPropertyChanged(nameof(this.HasSelectedHotkey));
            if (value == null)
            {
                if (this.DataEntryMode != HotkeyDataEntryMode.New)
                    this.SetBrowseMode();
                return;
            }

            this.LoadEditorFromHotkey(value.Hotkey);
            this.SetEditMode();
        }

        /// <summary>
        /// The first edit to a selected hot key in Browse moves to Edit, which refreshes every
        /// command; otherwise only the dialog buttons are refreshed.
        /// </summary>
        private void MarkEdited()
        {
            this.ValueEdited = true;
            if (this.DataEntryMode == HotkeyDataEntryMode.Browse && this.SelectedHotkey != null)
                this.SetEditMode();
            else
                this.UpdateDialogButtons();
        }

        /// <summary>
        /// Never with SelectOne. With a selection: when edited, or in New or Browse mode even
        /// without edits. With no selection: only in NewEdit with edits. Example: Edit mode with no
        /// edits gives false.
        /// </summary>
        private Boolean ShouldSaveCurrentHotKeyBeforePersist()
        {
            if (this.SelectedAction == HotKeyAction.SelectOne)
                return false;

            return this.SelectedHotkey != null && (this.ValueEdited || this.DataEntryMode is HotkeyDataEntryMode.New or HotkeyDataEntryMode.Browse)
                || (this.SelectedHotkey == null && this.DataEntryMode == HotkeyDataEntryMode.NewEdit && this.ValueEdited);
        }

        /// <summary>
        /// Reloads the editor state from the just-saved entity so it shows normalized values, and
        /// clears ValueEdited.
        /// </summary>
        private void RefreshEditorStateFromSelectedHotkey()
        {
            if (this.SelectedHotkey == null)
                return;

            this._isLoadingEditor = true;
            try
            {
                this.EditorState.LoadFrom(this.SelectedHotkey.Hotkey);
                this.NormalizeLiquidateRoute(this.EditorState);
                this.NormalizeSetupOrderSelections(this.EditorState);
                this.RefreshSetupOrderSides(this.EditorState);
                this.OnPropertyChanged(nameof(this.EditorState));
                this.UpdateActionEditorContext();
                this.ValueEdited = false;
            }
            finally
            {
                this._isLoadingEditor = false;
            }
        }

        /// <summary>
        /// Unhooks the previous state before hooking the new one, so a replaced state no longer
        /// reaches OnEditorStatePropertyChanged.
        /// </summary>
        private void SetEditorState(HotKeyEditorState state)
        {
            if (this._editorStateSubscriptionTarget != null)
                this._editorStateSubscriptionTarget.PropertyChanged -= this.OnEditorStatePropertyChanged;

            this.EditorState = state;
            this._editorStateSubscriptionTarget = state;
            this._editorStateSubscriptionTarget.PropertyChanged += this.OnEditorStatePropertyChanged;
            this.NormalizeSetupOrderSelections(state);
            this.RefreshSetupOrderSides(state);
            this.OnPropertyChanged(nameof(this.EditorState));
        }

        /// <summary>
        /// A new quantity type may narrow the side list and reset Side; changes made while loading
        /// or while fixing the side list do not count as edits.
        /// </summary>
        private void OnEditorStatePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.EditorState.QuantityType))
                this.RefreshSetupOrderSides(this.EditorState);

            if (!this._isLoadingEditor && !this._isRefreshingSetupOrderSides)
                this.MarkEdited();
        }

        private void UpdateDialogButtons()
        {
            // Shows "Close" when no action is chosen or nothing can be persisted, "Cancel"
            // otherwise.
            this.CancelButtonText = this.SelectedAction == HotKeyAction.SelectOne || !this.CanPersist ? "Close" : "Cancel";
            this.ApplyCommand.NotifyCanExecuteChanged();
            this.OkCommand.NotifyCanExecuteChanged();
            this.UndoAllChangesCommand.NotifyCanExecuteChanged();
        }

        private void NotifyPersistCommands()
        {
            this.ApplyCommand.NotifyCanExecuteChanged();
            this.OkCommand.NotifyCanExecuteChanged();
            this.UndoAllChangesCommand.NotifyCanExecuteChanged();
            this.UpdateDialogButtons();
        }

        private void SetBrowseMode()
        {
            this.DataEntryMode = HotkeyDataEntryMode.Browse;
            this.NotifyCommandStates();
        }

        private void SetEditMode()
        {
            this.DataEntryMode = HotkeyDataEntryMode.Edit;
            this.NotifyCommandStates();
        }

        /// <summary>
        /// ValueEdited is set at once so Apply and Ok are enabled before any other field changes.
        /// </summary>
        private void SetNewEditMode()
        {
            this.DataEntryMode = HotkeyDataEntryMode.NewEdit;
            this.ValueEdited = true;
            this.NotifyCommandStates();
        }

        /// <summary>
        /// The mode is set before the selection is cleared, so the SelectedHotkey setter sees New
        /// and keeps it.
        /// </summary>
        private void SetNewMode()
        {
            this.DataEntryMode = HotkeyDataEntryMode.New;
            this.SelectedHotkey = null;
            this.ClearEditor();
            this.NotifyCommandStates();
        }

        private void NotifyCommandStates()
        {
            this.CreateNewCommand.NotifyCanExecuteChanged();
            this.RemoveCommand.NotifyCanExecuteChanged();
            this.CloneCommand.NotifyCanExecuteChanged();
            OnPropertyChanged(nameof(this.CanModifyHotkeys));
            OnPropertyChanged(nameof(this.HasSelectedHotkey));
            this.UpdateDialogButtons();
        }

        private void UpdateActionEditorContext()
        {
            // Recreate the context to ensure the template switches even if Value resets to null.
            if(ActionEditorContext != null)
            {
                ActionEditorContext = null;
                OnPropertyChanged(nameof(ActionEditorContext));
            }

            ActionEditorContext = new HotKeyActionEditorContext
            {
                ViewModel = this,
                Action = SelectedAction
            };
            OnPropertyChanged(nameof(ActionEditorContext));
        }

        /// <summary>
        /// Writes the shortcut straight into the selected entity and refreshes its row; does
        /// nothing without a selection.
        /// </summary>
        private void UpdateSelectedRowShortcut(String shortcut)
        {
            if (this.SelectedHotkey == null)
                return;

            this.SelectedHotkey.Hotkey.DisplayAs = shortcut;
            this.SelectedHotkey.RefreshFromEntity();
        }

        /// <summary>
        /// Writes the caption straight into the selected entity's Name, so the row shows it before
        /// any save.
        /// </summary>
        private void UpdateSelectedRowCaption(String caption)
        {
            if (this.SelectedHotkey == null)
                return;

            this.SelectedHotkey.Hotkey.Name = caption;
            this.SelectedHotkey.RefreshFromEntity();
        }

        /// <summary>
        /// User changes count as edits; caption changes reach the row even while loading, while
        /// other appearance changes reach the row and the deck only for user edits.
        /// </summary>
        private void OnButtonAppearancePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (!this._isLoadingEditor)
                this.MarkEdited();

            if (e.PropertyName == nameof(HotKeyButtonAppearanceViewModel.Caption))
                this.UpdateSelectedRowCaption(this.ButtonAppearance.Caption);

            if (!this._isLoadingEditor && this.SelectedHotkey != null)
            {
                this.SelectedHotkey.Button.ApplyFrom(this.ButtonAppearance);
                this.DeckManager.UpdateHotKeyAppearance(this.SelectedHotkey.Hotkey.Id, this.ButtonAppearance);
            }
        }

        private void OnDeckChanged(Object sender, EventArgs e)
        {
            // Deck edits live in the package copy, so they make it dirty without touching
            // ValueEdited.
            this.IsDirty = true;
        }
    }
}
