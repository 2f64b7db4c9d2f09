/*
 * Hosts the Portfolio Watch view and its DI-resolved view model as a component sized 900 by 700.
 * It forwards the view model's symbol and context streams to the base component's TriggerOnSymbol
 * and TriggerContext on the UI thread. CreateViewModel opens both subscriptions and OnDisposed
 * closes them.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Enums;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch;

public class PortfolioWatchComponent : WpfComponent
{
    public const string ComponentName = "PortfolioWatch";
    public const string ComponentLabel = "Portfolio Watch";

    /// <summary>
    /// SingleAssignmentDisposable throws if assigned twice, so CreateViewModel must run only once
    /// per component instance.
    /// </summary>
    private readonly SingleAssignmentDisposable _symbolSubscription = new();

    private readonly SingleAssignmentDisposable _contextSubscription = new();

    public PortfolioWatchComponent()
        : base(
            ComponentLabel,
            formType: FormTypeEnum.PortfolioWatch,
            toolbarButtons: ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
    {
        Size = new System.Drawing.Size(900, 700);
    }

    public override ObservableObject CreateViewModel(IServiceProvider services)
    {
        var vm = services.GetRequiredService<PortfolioWatchViewModel>();
        _symbolSubscription.Disposable = vm.CurrentSymbolContext.Subscribe(OnSymbolContext);
        _contextSubscription.Disposable = vm.CurrentContext.Subscribe(OnContext);
        return vm;
    }

    public override FrameworkElement CreateView(IServiceProvider services)
    {
        return new PortfolioWatchView();
    }

    protected override void OnDisposed()
    {
        base.OnDisposed();
        // Disposing ends both view-model subscriptions, so no new notifications reach the
        // triggers.
        _symbolSubscription.Dispose();
        _contextSubscription.Dispose();
    }

    private void OnContext(IContext context)
    {
        if (context == null)
        {
            return;
        }
        // The trigger is marshalled onto the UI thread; null contexts are dropped before that.
        this.RunOnUiThread(() => TriggerContext(context));
    }

    private void OnSymbolContext(ISymbolContext symbolContext)
    {
        var symbol = symbolContext?.Symbol;
        // Null symbol contexts and null or empty symbols are ignored; other symbols are forwarded
        // without requesting charts.
        if (string.IsNullOrEmpty(symbol))
        {
            return;
        }
        this.RunOnUiThread(() => TriggerOnSymbol(symbol, GroupSymbolChangeStatus.NoChartsRequested));
    }
}
