using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using CommunityToolkit.Mvvm.ComponentModel;
using Infragistics.Win;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.Controls;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.ViewModels;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.Core;

/// <summary>
/// Base class for component windows that render a WPF view inside the WinForms
/// Infragistics chrome.
/// Subclasses override <see cref="CreateViewModel"/> and <see cref="CreateView"/>;
/// the view is hosted via <see cref="ElementHost"/> inside <c>_contentPanel</c>
/// when the form's <see cref="Control.Handle"/> is created.
///
/// The parameterless protected ctor is for the WinForms designer only and throws
/// outside of it.
/// </summary>
public abstract class WpfComponent : OnDemandLayoutForm
{
    /// <summary>
    /// Settings keys read/written by <see cref="DoApplyPreferencesSettings"/> and
    /// <see cref="DoSavePreferencesSettings"/>.
    /// </summary>
    private const string SymbolSettingsKey = "Symbol";

    private const string ZoomPreferenceKey = "Zoom";

    private readonly IMarketDataProvider? _marketDataProvider;
    private readonly IServiceScope? _serviceScope;
    private readonly SynchronizationContext? _syncContext;
    private IDisposable? _titleL1Subscription;
    private string? _titleL1Symbol;
    private ZoomViewer? _zoomViewer;
    private bool _applyingContext;
    private bool _isViewLoaded;
    private ObservableObject? _viewModel;
    private IDisposable? _viewModelDisposable;
    private ElementHost? _elementHost;

    /// <summary>
    /// Called once per window with the window's scoped provider, after component settings are
    /// bound; returning null makes OnHandleCreated throw.
    /// </summary>
    public abstract ObservableObject CreateViewModel(IServiceProvider services);

    public abstract FrameworkElement CreateView(IServiceProvider services);

    /// <summary>
    /// Static title prefix of the window.
    /// </summary>
    public string ComponentTitle { get; init; } = string.Empty;

    protected WpfComponent()
    {
        InitializeComponent();
        if (!ControlExtensions.IsRunningInDesigner(this))
        {
            throw new InvalidOperationException("This constructor is intended for design-time use only.");
        }
    }

    protected WpfComponent(
        string componentTitle,
        SettingsUtilityTools.FormTypeEnum formType,
        ToolbarButtons toolbarButtons)
        : base(formType)
    {
        ComponentTitle = componentTitle;
        InitializeComponent();

        SetVisibleToolbarButtons(toolbarButtons);
        // Whether link-to-group is offered is fixed here; OnSizeChanged only hides or shows the
        // button afterwards.
        ShowLinkToGroup = toolbarButtons.HasFlag(ToolbarButtons.LinkToGroup);

        var name = GetType().Name;
        Name = name;

        Text = ComponentTitle;
        Disposed += WpfComponent_Disposed;
        SizeChanged += OnSizeChanged;

        // Designer instances get no provider, scope or context, and members that dereference these
        // assume a runtime instance.
        if (!ControlExtensions.IsRunningInDesigner(this))
        {
            _marketDataProvider = ServicesUtils.ServiceForView<IMarketDataProvider>();
            _serviceScope = ServicesProvider.Services.CreateScope();
            // Captured on the constructing thread; level-1 title updates are posted back to it.
            _syncContext = SynchronizationContext.Current;
            // A window whose declaration names a settings view offers it from its chrome.
            if (SettingsViewType is not null)
            {
                SetVisibleToolbarButtons(toolbarButtons | ToolbarButtons.Settings);
            }
        }
    }

    /// <summary>The settings view the window's declaration names; null when it names none.</summary>
    private Type? SettingsViewType =>
        ServiceProvider.GetService<IComponentDefinitionProvider>()?.GetComponent(FormType)?.ComponentOptions.SettingsViewType;

    /// <summary>
    /// The chrome's Settings button: the declared settings view, made in the window's scope, is
    /// shown with the window's view model as its DataContext.
    /// </summary>
    public override void OnShowWindowSettings()
    {
        if (SettingsViewType is not { } settingsViewType)
        {
            return;
        }

        EnsureViewModelCreated();
        ShowSettingsView(ServiceProvider.GetRequiredService(settingsViewType));
    }

    private void ShowSettingsView(object settingsView)
    {
        var view = (FrameworkElement)settingsView;
        view.DataContext = ViewModel;
        var window = new Window
        {
            Title = ComponentTitle + " Settings",
            Content = view,
            SizeToContent = SizeToContent.WidthAndHeight,
            ShowInTaskbar = false,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
        };
        new System.Windows.Interop.WindowInteropHelper(window) { Owner = Handle };
        window.ShowDialog();
    }

    /// <summary>
    /// When true, the form title stays the static <see cref="WpfComponent.ComponentTitle"/>
    /// (no ticker/description suffix).
    /// </summary>
    public bool DisableUpdateSymbolTitle { get; set; }

    /// <summary>
    /// When true, the view is hosted inside a <see cref="ZoomViewer"/>.
    /// </summary>
    protected virtual bool UseZoomViewer => true;

    private void WpfComponent_Disposed(object? sender, EventArgs e) =>
        OnDisposed();

    /// <summary>
    /// Teardown order: detach the view and empty the host first, then dispose the VM, then the
    /// scope it was created from.
    /// </summary>
    protected virtual void OnDisposed()
    {
        _titleL1Subscription?.Dispose();
        _titleL1Subscription = null;
        _titleL1Symbol = null;

        if (View is not null)
        {
            View.DataContext = null;
        }

        View = null;

        if (_zoomViewer is not null)
        {
            _zoomViewer.Content = null;
            _zoomViewer = null;
        }

        _elementHost?.Dispose();
        _elementHost = null;

        _contentPanel.Controls.Clear();
        _isViewLoaded = false;

        // The VM was created per window, so dispose it alongside the service scope.
        if (ViewModel is IDisposable disposableVm)
        {
            disposableVm.Dispose();
        }

        // Clearing through the setter also disposes the Symbol subscription.
        ViewModel = null!;

        _serviceScope?.Dispose();
    }

    private bool _lastSizeIsMaximized;

    /// <summary>
    /// Hides the link button while maximized and shows it otherwise; only a change of maximized
    /// state touches the toolbar.
    /// </summary>
    private void OnSizeChanged(object? sender, EventArgs e)
    {
        if (!ShowLinkToGroup)
        {
            return;
        }

        var isMaximized = WindowState == FormWindowState.Maximized;
        if (isMaximized == _lastSizeIsMaximized)
        {
            return;
        }

        _lastSizeIsMaximized = isMaximized;

        var buttons = VisibleToolbarButtons;
        if (!isMaximized)
        {
            buttons |= ToolbarButtons.LinkToGroup;
        }
        else
        {
            buttons &= ~ToolbarButtons.LinkToGroup;
        }

        SetVisibleToolbarButtons(buttons);
    }

    /// <summary>
    /// Valid only on runtime instances; the designer constructor never creates the scope.
    /// </summary>
    public IServiceProvider ServiceProvider => _serviceScope!.ServiceProvider;

    public IServiceScope Scope => _serviceScope!;

    public ComponentInstanceId ComponentInstanceId { get; set; }

    /// <summary>
    /// The settings node under which this component owns its persisted state.
    /// Returns null until the scope has been bound.
    /// </summary>
    private IComponentSettings? SettingsNode
        => _serviceScope?.ServiceProvider.GetService<ComponentSettingsBinder>()?.Node;

    /// <summary>
    /// WPF container's view model; <c>null</c> until construction completes.
    /// Setting it (re-)subscribes SymbolViewModel.Symbol changes to our SymbolChanged
    /// handler. The component is the only place allowed to assign this.
    /// </summary>
    public ObservableObject? ViewModel
    {
        get => _viewModel;
        private set
        {
            // The same instance keeps its existing subscription instead of resubscribing.
            if (ReferenceEquals(_viewModel, value))
            {
                return;
            }

            _viewModelDisposable?.Dispose();
            _viewModel = value;
            // Only SymbolViewModel instances are watched; other view models never drive the title
            // or the group link.
            _viewModelDisposable = value is SymbolViewModel svm
                ? svm.Observe(x => x.Symbol, true, false).Subscribe(SymbolChanged)
                : null;
        }
    }

    /// <summary>The View hosted inside the WinForms panel.</summary>
    public FrameworkElement? View { get; private set; }

    protected bool ShowLinkToGroup { get; }

    /// <summary>
    /// Hosts the view once the form's <see cref="Control.Handle"/> exists.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);

        if (ControlExtensions.IsRunningInDesigner(this))
        {
            return;
        }

        // The handle can be recreated during the form's life; the view is built and hosted only
        // once.
        if (_isViewLoaded)
        {
            return;
        }

        EnsureViewModelCreated();
        View ??= CreateView(_serviceScope!.ServiceProvider);
        if (ViewModel is null || View is null)
        {
            throw new InvalidOperationException("CreateViewModel or CreateView returned null.");
        }

        View.DataContext = ViewModel;

        // The ZoomViewer is created before LoadZoomSettings so the saved zoom is applied to it.
        FrameworkElement hostedContent = View;
        if (UseZoomViewer)
        {
            var zoomViewModel = (ViewModel as IZoomViewerViewModelProvider)?.ZoomViewerViewModel;
            // A zoom of zero or less counts as unset and becomes 1.0 before binding.
            if (zoomViewModel is not null && zoomViewModel.Zoom <= 0)
            {
                zoomViewModel.Zoom = 1.0;
            }

            _zoomViewer = new ZoomViewer
            {
                Content = View,
                UseFixedSizeForContainer = false
            };
            _zoomViewer.BindViewModel(zoomViewModel);
            LoadZoomSettings(SettingsNode);
            hostedContent = _zoomViewer;
        }

        _elementHost = CreateHost(hostedContent);
        _elementHost.DataContext = ViewModel;

        _contentPanel?.Controls.Add(_elementHost);
        _isViewLoaded = true;

        // Both start from CurrentSymbol, which EnsureViewModelCreated used to seed the VM.
        UpdateTitle(CurrentSymbol);
        SubscribeTitleL1(CurrentSymbol);
        OnWpfViewHostInitialized();
    }

    /// <summary>
    /// Binds the component settings if needed and creates <see cref="ViewModel"/> once,
    /// seeding it with the current symbol. Idempotent: both
    /// <see cref="DoApplyPreferencesSettings"/> and <see cref="OnHandleCreated"/> may invoke it.
    /// </summary>
    private void EnsureViewModelCreated()
    {
        if (ControlExtensions.IsRunningInDesigner(this) || ViewModel is not null)
        {
            return;
        }

        if (_serviceScope is null)
        {
            throw new InvalidOperationException("WPF component service scope is not initialized.");
        }

        EnsureSettingsBound();

        // Settings are bound before CreateViewModel so the VM can read them.
        ViewModel = CreateViewModel(_serviceScope.ServiceProvider);
        // Seeding fires SymbolChanged, but CurrentSymbol already equals s, so it returns early and
        // nothing is republished.
        if (CurrentSymbol is { Length: > 0 } s && ViewModel is SymbolViewModel seeded)
        {
            seeded.Symbol = s;
        }
    }

    /// <summary>
    /// Binding happens once per scope, whichever of OnHandleCreated or DoApplyPreferencesSettings
    /// runs first; an unset instance id first gets a new Guid.
    /// </summary>
    private void EnsureSettingsBound()
    {
        if (ControlExtensions.IsRunningInDesigner(this) || _serviceScope is null)
        {
            return;
        }

        var binder = _serviceScope.ServiceProvider.GetRequiredService<ComponentSettingsBinder>();
        if (binder.Node is not null)
        {
            return;
        }

        if (ComponentInstanceId.InstanceId == Guid.Empty)
        {
            ComponentInstanceId = new ComponentInstanceId(
                ComponentId.FromFormType(FormType),
                Guid.NewGuid());
        }

        var provider = _serviceScope.ServiceProvider.GetRequiredService<IComponentSettingsProvider>();
        ComponentSettingsScope.Bind(_serviceScope.ServiceProvider, provider, ComponentInstanceId);
    }

    protected virtual void OnWpfViewHostInitialized()
    {
    }

    /// <summary>
    /// Form height that shows the whole view at the current zoom, or 0 if it cannot be measured.
    /// Example: panel width 400 at zoom 2 measures at width 200; a desired 150 becomes 300, and 40
    /// of chrome gives 340.
    /// </summary>
    protected int MeasureHeightForWpfContent()
    {
        if (View is null || _contentPanel is null)
        {
            return 0;
        }

        // Falls back to the form's client width before the panel has been laid out.
        var width = _contentPanel.ClientSize.Width;
        if (width <= 0)
        {
            width = ClientSize.Width;
        }

        if (width <= 0)
        {
            return 0;
        }

        var zoom = _zoomViewer is { Zoom: > 0 } ? _zoomViewer.Zoom : 1.0;

        View.UpdateLayout();
        // The view is measured unscaled: width is divided by zoom here and height multiplied back
        // below.
        View.Measure(new System.Windows.Size(width / zoom, double.PositiveInfinity));

        var wpfHeight = View.DesiredSize.Height * zoom;
        if (wpfHeight <= 0)
        {
            return 0;
        }

        // Height outside the panel, such as toolbars and borders, clamped at zero.
        var nonContentHeight = Height - _contentPanel.ClientSize.Height;
        return (int)Math.Ceiling(wpfHeight + Math.Max(0, nonContentHeight));
    }

    protected override bool OnHotkeyPressed(Hotkey hotKey) => false;

    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);
        View?.Focus();
    }

    /// <summary>
    /// Resets to ComponentTitle first, so an empty symbol or a disabled title drops any old suffix.
    /// With a description the result is "Title: SYM : description : currency", otherwise "Title:
    /// SYM".
    /// </summary>
    protected virtual void UpdateTitle(string symbol)
    {
        Text = ComponentTitle;
        if (!string.IsNullOrEmpty(symbol) && !DisableUpdateSymbolTitle)
        {
            var l1 = _marketDataProvider!.GetLevel1Data(symbol, true);
            var expected = ComponentTitle + ": " + symbol;
            var displayDescription = l1?.Description;
            Text = string.IsNullOrEmpty(displayDescription)
                ? expected
                : expected + " : " + displayDescription + " : " + l1?.Currency;
        }
    }

    private void SubscribeTitleL1(string symbol)
    {
        if (DisableUpdateSymbolTitle)
        {
            _titleL1Subscription?.Dispose();
            _titleL1Subscription = null;
            _titleL1Symbol = null;
            return;
        }

        // Same symbol, ignoring case, with a live subscription: keep it rather than resubscribing.
        if (string.Equals(_titleL1Symbol, symbol, StringComparison.OrdinalIgnoreCase) &&
            _titleL1Subscription is not null)
        {
            return;
        }

        _titleL1Subscription?.Dispose();
        _titleL1Subscription = null;
        _titleL1Symbol = symbol;

        if (string.IsNullOrEmpty(symbol))
        {
            return;
        }

        // Fires only when description or currency changes; UpdateTitle then rereads level-1 data
        // instead of using the pushed value.
        _titleL1Subscription = _marketDataProvider!.GetLevel1Observable(symbol)
            .Where(l1 => l1 is not null && !string.IsNullOrEmpty(l1.Description))
            .DistinctUntilChanged(l1 => (l1.Description, l1.Currency))
            .ObserveOn(_syncContext!)
            .Subscribe(_ => UpdateTitle(symbol));
    }

    protected override bool DoApplyPreferencesSettings(SettingsUtilityTools.Implementation.Settings settings)
    {
        // Settings are bound first so the import, zoom and symbol restore below have a node.
        EnsureSettingsBound();
        var node = SettingsNode;
        if (node is not null)
        {
            // Imported before the VM exists so CreateViewModel reads the restored values.
            ComponentSettingsLayoutAdapter.Import(node, settings);
        }

        EnsureViewModelCreated();

        // Does nothing until OnHandleCreated has made the ZoomViewer; that path loads zoom itself.
        LoadZoomSettings(node);

        // Restore the persisted symbol.
        if (ViewModel is SymbolViewModel svm)
        {
            var savedSymbol = node?.ValueOf<string>(SymbolSettingsKey, string.Empty);
            // An empty saved symbol keeps whatever the VM already holds.
            if (!string.IsNullOrEmpty(savedSymbol))
            {
                // Fires SymbolChanged, which updates the title and, outside ApplyContext,
                // publishes the symbol to the link group.
                svm.Symbol = savedSymbol!;
            }
        }

        return base.DoApplyPreferencesSettings(settings);
    }

    protected override bool DoSavePreferencesSettings(SettingsUtilityTools.Implementation.Settings settings)
    {
        var node = SettingsNode;
        if (node is not null)
        {
            // Let the ViewModel snapshot its persistable state before the export below.
            if (ViewModel is IComponentSettingsSnapshot snap)
            {
                snap.SnapshotSettings();
            }

            SaveZoomSettings(node);
            if (ViewModel is SymbolViewModel svm)
            {
                node.Set(SymbolSettingsKey, svm.Symbol);
            }

            // Written only when a context host is attached.
            if (ViewModel is IContextHostClient chc && chc.ContextHost is { } host)
            {
                node.Set("LinkGroup", host.LinkGroup);
            }

            ComponentSettingsLayoutAdapter.Export(node, settings);
        }

        return base.DoSavePreferencesSettings(settings);
    }

    public override async Task OnContext(IContext context, bool causedByGroupChange = true)
    {
        if (context is ISymbolContext symbolContext)
        {
            await ApplyContext(symbolContext);
        }
    }

    /// <summary>
    /// The flag covers only the synchronous Symbol assignment; SymbolChanged sees it and does not
    /// publish back to the group. The view model takes the context through its own ApplyContext,
    /// as the WPF shell's ContextHost hands it, so a window that adds what it is given (Alarm
    /// Manager, Market Watch) does not add a group's symbol.
    /// </summary>
    public Task ApplyContext(ISymbolContext context)
    {
        try
        {
            _applyingContext = true;
            if (ViewModel is SymbolViewModel svm)
            {
                return svm.ApplyContext(context);
            }

            return Task.CompletedTask;
        }
        finally
        {
            _applyingContext = false;
        }
    }

    private void SymbolChanged(string symbol)
    {
        // Also absorbs the echo from seeding and repeats of a symbol this form already made
        // current.
        if (CurrentSymbol == symbol)
        {
            return;
        }

        UpdateTitle(symbol);
        SubscribeTitleL1(symbol);
        // Group-driven values update the title only; they are neither republished nor stored in
        // CurrentSymbol here.
        if (!_applyingContext)
        {
            CurrentSymbol = symbol;
            TriggerOnSymbol(symbol, GroupSymbolChangeStatus.NoChartsRequested);
        }
    }

    /// <summary>
    /// Applies group-link ticker changes and forwards the resulting context to the
    /// WPF <see cref="ViewModel"/>.
    /// </summary>
    public override (bool, GroupSymbolChangeStatus) OnSymbolChange(
        string newSymbol,
        bool causedByGroupChange = false,
        GroupSymbolChangeStatus status = GroupSymbolChangeStatus.NoChartsRequested)
    {
        var baseResult = base.OnSymbolChange(newSymbol, causedByGroupChange, status);

        // Group-driven changes that IsGroupSymbolStale reports go no further than the base
        // handling.
        if (
            causedByGroupChange
            && IsGroupSymbolStale(CaptureGroupSymbolVersion()))
        {
            return baseResult;
        }

        if (!string.IsNullOrEmpty(newSymbol) && ViewModel is SymbolViewModel)
        {
            // If CurrentSymbol already equals newSymbol, SymbolChanged returns early, so group
            // changes refresh the title here.
            if (causedByGroupChange)
            {
                UpdateTitle(newSymbol);
                SubscribeTitleL1(newSymbol);
            }

            // The returned Task is dropped; ApplyContext always completes synchronously.
            ApplyContext(
                new SymbolContext(
                    newSymbol,
                    GroupSymbolChangeStatus.NoChartsRequested,
                    true));
            // A symbol given to this window itself (typed, or the one it is opened with) also goes
            // to a typed-entry view model, as the shell's caption hands a typed one on.
            if (!causedByGroupChange && ViewModel is ICaptionSymbolEntry entry)
            {
                entry.OnCaptionSymbolEntered(newSymbol);
            }
        }

        return baseResult;
    }

    private void LoadZoomSettings(IComponentSettings? node)
    {
        if (node is null || _zoomViewer is null)
        {
            return;
        }

        // Without a saved value the VM's zoom is kept.
        if (node.HasValue(ZoomPreferenceKey))
        {
            _zoomViewer.Zoom = node.ValueOf<double>(ZoomPreferenceKey, 1.0);
        }
    }

    private void SaveZoomSettings(IComponentSettings node)
    {
        if (_zoomViewer is null)
        {
            return;
        }

        node.Set(ZoomPreferenceKey, _zoomViewer.Zoom);
    }

    private IContainer? components;
    private System.Windows.Forms.Panel _contentPanel = null!;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        _contentPanel = new System.Windows.Forms.Panel();
        BaseForm_Fill_Panel.ClientArea.SuspendLayout();
        BaseForm_Fill_Panel.SuspendLayout();
        ((ISupportInitialize)ultraToolbarsManager).BeginInit();
        SuspendLayout();
        //
        // BaseForm_Fill_Panel.ClientArea
        //
        BaseForm_Fill_Panel.ClientArea.Controls.Add(_contentPanel);
        BaseForm_Fill_Panel.Size = new System.Drawing.Size(800, 449);
        //
        // ultraToolbarsManager
        //
        ultraToolbarsManager.MenuSettings.ForceSerialization = true;
        ultraToolbarsManager.ToolbarSettings.AllowCustomize = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockBottom = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockLeft = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockRight = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockTop = DefaultableBoolean.True;
        ultraToolbarsManager.ToolbarSettings.AllowFloating = DefaultableBoolean.False;
        //
        // _contentPanel
        //
        _contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _contentPanel.Location = new System.Drawing.Point(0, 0);
        _contentPanel.Name = "_contentPanel";
        _contentPanel.Size = new System.Drawing.Size(800, 449);
        _contentPanel.TabIndex = 1;
        //
        // WpfComponent
        //
        ClientSize = new System.Drawing.Size(816, 489);
        WindowLocation = new System.Drawing.Point(15, 15);
        WindowSize = new System.Drawing.Size(816, 489);
        BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
        BaseForm_Fill_Panel.ClientArea.PerformLayout();
        BaseForm_Fill_Panel.ResumeLayout(false);
        ((ISupportInitialize)ultraToolbarsManager).EndInit();
        ResumeLayout(false);
    }

    #endregion
}
