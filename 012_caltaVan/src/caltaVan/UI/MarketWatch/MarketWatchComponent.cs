/*
 * Hosts the Market Watch view and its view model as a WPF component. CreateViewModel resolves the
 * view model from the service provider and subscribes to its symbol context. Each non-empty symbol
 * is then passed to TriggerOnSymbol on the UI thread. Disposing the component ends that
 * subscription.
 */
using System;
using System.Drawing;
using System.Reactive.Disposables;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.UI;
using caltaVan.SettingsUtilityTools;
using RalvoLio.BaseClasses;

namespace caltaVan.UI.MarketWatch;

public class MarketWatchComponent : WpfComponent
{
    public const string ComponentName  = nameof(MarketWatch);
    public const string ComponentLabel = "Market Watch";

    /// <summary>
    /// A static initializer, so the setting is read once, when the type is first initialized.
    /// </summary>
    public static bool IsEnabled = ConfigUtils.GetConfigBoolean("Component.MarketWatch.IsEnabled", false);

    /// <summary>
    /// A SingleAssignmentDisposable accepts only one assignment, so a second CreateViewModel call
    /// on the same instance throws InvalidOperationException.
    /// </summary>
    private readonly SingleAssignmentDisposable _contextSubscription = new();

    public MarketWatchComponent() : base(ComponentLabel, FormTypeEnum.MarketWatch, Forms.ToolbarButtons.Minimize | Forms.ToolbarButtons.Maximize | Forms.ToolbarButtons.LinkToGroup)
    {
        Size = new Size(500, 500);
    }

    public override ObservableObject CreateViewModel(IServiceProvider services)
    {
        var viewModel = services.GetRequiredService<MarketWatchViewModel>();

        // Hook up the symbol context subscription
        _contextSubscription.Disposable = viewModel.CurrentSymbolContext
            .Subscribe(OnSymbolContextChanged);

        return viewModel;
    }

    public override System.Windows.FrameworkElement CreateView(IServiceProvider services)
    {
        return new MarketWatchView();
    }

    protected override void OnDisposed()
    {
        base.OnDisposed();
        // Ends the symbol context subscription, so no further symbols reach TriggerOnSymbol.
        _contextSubscription.Dispose();
    }

    private void OnSymbolContextChanged(caltaVan.Context.ISymbolContext? symbolContext)
    {
        var symbol = symbolContext?.Symbol;
        // A null context, a null symbol and an empty symbol are all ignored.
        if (string.IsNullOrEmpty(symbol))
            return;

        // The handler goes through RunOnUiThread, so TriggerOnSymbol runs on the UI thread no
        // matter where the context emits.
        this.RunOnUiThread(() => TriggerOnSymbol(symbol, Enums.GroupSymbolChangeStatus.NoChartsRequested));
    }
}
