/*
 * Shell view model for a WPF main window. It fills the ribbon from toolbar component definitions
 * and exposes layout commands that forward to an attached host. Those commands are disabled while
 * a layout operation is busy. It also tracks whether the current portfolio account is a paper
 * trading account. Each shell display flag has two write paths: the public property changes the
 * value and applies it to the host or asks the host to persist it, while the matching Sync*Flag
 * method only updates the value and raises change notification. Opening a component resolves its
 * ribbon key, lets special keys short-circuit, then builds a view through the factory and either
 * activates a matching document or adds a new one.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Components.Extensions;
using caltaVan.Core.Component;
using caltaVan.UI.AccountSelector;
using caltaVan.UI.Connection;
using caltaVan.UI.MainWindow;
using caltaVan.ViewModels.Ribbon;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.Models.Accounts;

namespace caltaVan.ViewModels;

public sealed class MainViewModel : ObservableObject, IDisposable
{
    private readonly NativeWpfViewFactory _factory;
    /// <summary>
    /// Subscription to the current-account stream; released in Dispose.
    /// </summary>
    private readonly IDisposable _currentAccountObservable;
    private IWpfShellHost? _host;
    /// <summary>
    /// Set first thing in Dispose; afterwards view creation and OpenComponent return early without
    /// touching the factory.
    /// </summary>
    private bool _disposed;
    /// <summary>
    /// Kept even while no host is attached, so the Host setter can apply it when a host arrives.
    /// </summary>
    private bool _isDesktopFloating;
    private bool _isRibbonSimplified;
    private bool _isPaperTradingAccount;
    private bool _isLayoutBusy;
    private string _statusText = string.Empty;
    private bool _showRibbonGroupCaptions = true;
    /// <summary>
    /// Shown until SetLayoutBusy supplies a nonblank status; the last such status then stays for
    /// later busy periods that pass none.
    /// </summary>
    private string _layoutBusyStatus = "Loading layout…";
    private bool _isWidgetPickerOpen = true;
    private bool _showClockInRibbon = true;
    private bool _showClockInStatusBar = true;

    public RibbonViewModel Ribbon { get; } = new();
    public RibbonWindowsButtonViewModel OpenWindows { get; }
    public AccountSelectorViewModel AccountSelector { get; }
    public ShellMarketClockViewModel MarketClock { get; }

    public MainViewModel(
        caltaVan.Components.IComponentsForToolbarService toolbar,
        NativeWpfViewFactory factory,
        IComponentDefinitionProvider definitions,
        RalvoLio.DataClient.Portfolio.PortfolioManager portfolio,
        RalvoLio.DataClient.Subscriptions.SubscriptionManager subscriptions,
        DispatcherScheduler uiScheduler,
        IEnumerable<IRibbonPopupContentFactory> popupFactories,
        ShellMarketClockViewModel marketClock)
    {
        _factory = factory;
        MarketClock = marketClock ?? throw new ArgumentNullException(nameof(marketClock));
        // Created and owned here, so Dispose disposes it; MarketClock is injected but is disposed
        // by Dispose too.
        AccountSelector = new AccountSelectorViewModel(portfolio, subscriptions, uiScheduler);
        OpenComponentCommand = new RelayCommand<string>(OpenComponent);
        // Each layout command is a no-op while Host is null and is disabled while IsLayoutBusy is
        // true; the IsLayoutBusy setter re-queries CanExecute on all four.
        NewLayoutCommand = new RelayCommand(
            () => Host?.NewLayout(),
            () => !IsLayoutBusy);
        OpenLayoutCommand = new RelayCommand(
            () => Host?.OpenLayout(),
            () => !IsLayoutBusy);
        SaveLayoutCommand = new RelayCommand(
            () => Host?.SaveLayout(),
            () => !IsLayoutBusy);
        SaveLayoutAsCommand = new RelayCommand(
            () => Host?.SaveLayoutAs(),
            () => !IsLayoutBusy);
        ExitCommand = new RelayCommand(Exit);
        ToggleWidgetPickerCommand = new RelayCommand(ToggleWidgetPicker);
        CloseWidgetPickerCommand = new RelayCommand(CloseWidgetPicker);
        // Must exist before PopulateWpfShell, which receives it along with the ribbon and the
        // open-component command.
        OpenWindows = new RibbonWindowsButtonViewModel();
        toolbar.PopulateWpfShell(Ribbon, OpenComponentCommand, definitions, OpenWindows, popupFactories);

        _currentAccountObservable = portfolio
            .ObserveCurrentAccount()
            .Subscribe(OnCurrentAccountChange);
    }

    private void OnCurrentAccountChange(RalvoLio.DataClient.Portfolio.Interfaces.IPortfolioAccount? account)
    {
        // A null account or any non-Paper type yields false.
        IsPaperTradingAccount = account?.AccountType == AccountType.Paper;
    }

    public IWpfShellHost? Host
    {
        get => _host;
        set
        {
            // Order matters: store the host, propagate it to the windows button, then push the
            // current floating flag so a newly attached host matches this view model. Assigning
            // null only clears the references.
            _host = value;
            OpenWindows.Host = value;
            _host?.SetDesktopFloating(_isDesktopFloating);
        }
    }

    public bool IsDesktopFloating
    {
        get => _isDesktopFloating;
        set
        {
            // SetProperty returns false when the value is unchanged, so repeated sets reach
            // neither the host nor listeners.
            if (!SetProperty(ref _isDesktopFloating, value))
            {
                return;
            }

            _host?.SetDesktopFloating(value);
        }
    }

    public bool IsRibbonSimplified
    {
        get => _isRibbonSimplified;
        set
        {
            if (!SetProperty(ref _isRibbonSimplified, value))
            {
                return;
            }

            // Each real change asks the host to persist the shell layout; the caption, clock and
            // widget picker flags follow the same pattern.
            _host?.PersistShellLayout();
        }
    }

    public bool ShowRibbonGroupCaptions
    {
        get => _showRibbonGroupCaptions;
        set
        {
            if (!SetProperty(ref _showRibbonGroupCaptions, value))
            {
                return;
            }

            _host?.PersistShellLayout();
        }
    }

    public bool ShowClockInRibbon
    {
        get => _showClockInRibbon;
        set
        {
            if (!SetProperty(ref _showClockInRibbon, value))
            {
                return;
            }

            _host?.PersistShellLayout();
        }
    }

    public bool ShowClockInStatusBar
    {
        get => _showClockInStatusBar;
        set
        {
            if (!SetProperty(ref _showClockInStatusBar, value))
            {
                return;
            }

            _host?.PersistShellLayout();
        }
    }

    public bool IsPaperTradingAccount
    {
        get => _isPaperTradingAccount;
        set => SetProperty(ref _isPaperTradingAccount, value);
    }

    public bool IsLayoutBusy
    {
        get => _isLayoutBusy;
        // Private: callers change it through SetLayoutBusy.
        private set
        {
            if (!SetProperty(ref _isLayoutBusy, value))
            {
                return;
            }

            // IsLayoutInteractive is derived, so its notification and the commands' CanExecute
            // refresh must be raised by hand here.
            OnPropertyChanged(nameof(IsLayoutInteractive));
            NewLayoutCommand.NotifyCanExecuteChanged();
            OpenLayoutCommand.NotifyCanExecuteChanged();
            SaveLayoutCommand.NotifyCanExecuteChanged();
            SaveLayoutAsCommand.NotifyCanExecuteChanged();
        }
    }

    public bool IsLayoutInteractive => !IsLayoutBusy;

    public string LayoutBusyStatus
    {
        get => _layoutBusyStatus;
        private set => SetProperty(ref _layoutBusyStatus, value);
    }

    /// <summary>
    /// SetLayoutBusy(true, "Saving") sets the status to "Saving" and then marks the layout busy.
    /// SetLayoutBusy(false, "x") ignores the status and clears busy. SetLayoutBusy(true) with no
    /// status keeps the previous status text.
    /// </summary>
    public void SetLayoutBusy(bool busy, string? status = null)
    {
        if (busy && !string.IsNullOrWhiteSpace(status))
        {
            LayoutBusyStatus = status;
        }

        IsLayoutBusy = busy;
    }

    public bool IsWidgetPickerOpen
    {
        get => _isWidgetPickerOpen;
        set
        {
            if (!SetProperty(ref _isWidgetPickerOpen, value))
            {
                return;
            }

            _host?.PersistShellLayout();
        }
    }

    /// <summary>
    /// Sync the exposed flag without notifying the <see cref="Host"/>.
    /// </summary>
    public void SyncDesktopFloatingFlag(bool value)
    {
        SetProperty(ref _isDesktopFloating, value, nameof(IsDesktopFloating));
    }

    /// <summary>
    /// Like SyncDesktopFloatingFlag: updates the value and notifies bindings without calling
    /// PersistShellLayout on the host.
    /// </summary>
    public void SyncRibbonSimplifiedFlag(bool value)
    {
        SetProperty(ref _isRibbonSimplified, value, nameof(IsRibbonSimplified));
    }

    public void SyncShowRibbonGroupCaptionsFlag(bool value)
    {
        SetProperty(ref _showRibbonGroupCaptions, value, nameof(ShowRibbonGroupCaptions));
    }

    public void SyncWidgetPickerOpenFlag(bool value)
    {
        SetProperty(ref _isWidgetPickerOpen, value, nameof(IsWidgetPickerOpen));
    }

    public void SyncShowClockInRibbonFlag(bool value)
    {
        SetProperty(ref _showClockInRibbon, value, nameof(ShowClockInRibbon));
    }

    public void SyncShowClockInStatusBarFlag(bool value)
    {
        SetProperty(ref _showClockInStatusBar, value, nameof(ShowClockInStatusBar));
    }

    public string StatusText
    {
        get => _statusText;
        set => SetProperty(ref _statusText, value);
    }

    public IRelayCommand<string> OpenComponentCommand { get; }

    public IRelayCommand NewLayoutCommand { get; }

    public IRelayCommand OpenLayoutCommand { get; }

    public IRelayCommand SaveLayoutCommand { get; }

    public IRelayCommand SaveLayoutAsCommand { get; }

    public IRelayCommand ExitCommand { get; }

    public IRelayCommand ToggleWidgetPickerCommand { get; }

    public IRelayCommand CloseWidgetPickerCommand { get; }

    /// <summary>
    /// Brings back a specific catalog component by (componentId, instanceId).
    /// </summary>
    public NativeWpfView? TryRestoreView(ComponentId componentId, Guid instanceId)
    {
        // Returns null both after disposal and when the factory throws, so callers cannot tell a
        // missing view from a failed one.
        if (_disposed)
        {
            return null;
        }

        try
        {
            return _factory.TryCreate(componentId, instanceId);
        }
        catch
        {
            return null;
        }
    }

    public NativeWpfView? TryCreateView(string key)
    {
        // A blank key is rejected before reaching the factory.
        if (_disposed || string.IsNullOrWhiteSpace(key))
        {
            return null;
        }

        try
        {
            return _factory.TryCreate(key);
        }
        catch
        {
            return null;
        }
    }

    private void OpenComponent(string? key)
    {
        // A host is required because the created view has to be placed as a document.
        if (_disposed || string.IsNullOrWhiteSpace(key) || Host is null)
        {
            return;
        }

        // The key is resolved before HandleKey, so special keys are matched in resolved form and
        // never reach the factory.
        key = WpfShellRibbonKeys.Resolve(key);
        if (HandleKey(key))
        {
            return;
        }

        NativeWpfView? view;
        try
        {
            view = _factory.TryCreate(key);
        }
        catch (Exception ex)
        {
            // The factory error message goes to the status bar instead of propagating to the
            // command.
            StatusText = ex.Message;
            return;
        }

        if (view is null)
        {
            StatusText = $"No WPF catalog view for '{key}'.";
            return;
        }

        // If no existing document can be activated for this view, it is added as a new document.
        if (!Host.TryActivateDocument(view))
        {
            Host.AddDocument(view);
        }

        // A successful open clears any earlier error text.
        StatusText = string.Empty;
    }

    private void ToggleWidgetPicker() => IsWidgetPickerOpen = !IsWidgetPickerOpen;

    private void CloseWidgetPicker() => IsWidgetPickerOpen = false;

    public void Dispose()
    {
        // The flag is set before teardown so calls arriving during disposal return early.
        // Assigning Host = null also clears OpenWindows.Host through the setter.
        _disposed = true;
        Host = null;
        AccountSelector.Dispose();
        MarketClock.Dispose();

        _currentAccountObservable.Dispose();

        DisposeRibbonPopups();
    }

    private void DisposeRibbonPopups()
    {
        // Walks every tab, group and item; only popup buttons whose Content implements IDisposable
        // are disposed.
        foreach (RibbonTabViewModel tab in Ribbon.Tabs)
        {
            foreach (RibbonGroupViewModel group in tab.Groups)
            {
                foreach (RibbonItemViewModel item in group.Items)
                {
                    if (item is RibbonPopupButtonViewModel { Content: IDisposable disposable })
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the key is consumed here. If the host is not a Window, "Connection" falls
    /// through and is passed on to the factory like any other key. "Windows" is always consumed
    /// with no action in this method.
    /// </summary>
    private bool HandleKey(string key)
    {
        switch (key)
        {
            case "Connection":
                if (Host is Window windowHost)
                {
                    // Passes the host window to the connection window service's Show.
                    this.Service<ConnectionWindowHost>().Show(windowHost);
                    return true;
                }
                break;
            case "Windows":
                return true;
        }

        return false;
    }

    private void Exit()
    {
        // Closing the host window is the whole exit path; with no host, or a host that is not a
        // Window, nothing happens.
        if (Host is Window window)
        {
            window.Close();
        }
    }
}
