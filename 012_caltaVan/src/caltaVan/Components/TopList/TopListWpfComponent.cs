/*
 * WinForms shell component that hosts the WPF top-list view. CreateViewModel resolves the view
 * model from the service provider and subscribes to its symbol selections and list title. Both are
 * forwarded to the form on the UI thread, one as a symbol trigger and the other as the window
 * text. The two single-assignment subscriptions are disposed along with the form.
 */
using caltaVan.ViewModels;
using System;
using System.Windows.Forms;
using System.Windows;
using caltaVan.Core;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using BaseUtils;
using caltaVan.Core.Component;
using Microsoft.Extensions.DependencyInjection;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.Enums;

namespace caltaVan.Components.TopList;

public class TopListWpfComponent : WpfComponent
{
    /// <summary>
    /// The size and DisableUpdateSymbolTitle match the DefaultWidth, DefaultHeight and
    /// DisableUpdateSymbolTitle given in the view model's declaration attribute.
    /// </summary>
    public TopListWpfComponent() : base(ComponentLabel, FormTypeEnum.TopList,
        ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
    {
        Size = new System.Drawing.Size(526, 440);
        DisableUpdateSymbolTitle = true;
    }

    /// <summary>
    /// Hides the base member with the same value as the declaration's componentName.
    /// </summary>
    public new const string ComponentName = "TopList";

    /// <summary>
    /// Null until a view model has been created, or if the view model is of another type.
    /// </summary>
    public TopListViewModel? TopListViewModel => ViewModel as TopListViewModel;

    /// <summary>
    /// A SingleAssignmentDisposable throws on a second assignment, so this can only run once per
    /// component instance. The title is also set at once from the current ListTitle.
    /// </summary>
    public override ObservableObject CreateViewModel(IServiceProvider services)
    {
        var vm = services.GetRequiredService<TopListViewModel>();
        _contextSubscription.Disposable = vm.CurrentSymbolContext.Subscribe(OnSymbolContextChanged);
        _titleSubscription.Disposable = vm.Observe(x => x.ListTitle, true, true).Subscribe(UpdateTitle);
        UpdateTitle(vm.ListTitle);
        return vm;
    }

    // The host resets the caption to the component title once the view is hosted.
    protected override void OnWpfViewHostInitialized() => UpdateTitle(TopListViewModel?.ListTitle);

    public override FrameworkElement CreateView(IServiceProvider services)
    {
        return new TopListView();
    }

    protected override void OnDisposed()
    {
        base.OnDisposed();

        _contextSubscription.Dispose();
        _titleSubscription.Dispose();
    }

    /// <summary>
    /// Empty symbols are ignored; the trigger itself is marshalled to the UI thread because
    /// selections come from the view model's stream.
    /// </summary>
    private void OnSymbolContextChanged(caltaVan.Context.ISymbolContext? symbolContext)
    {
        var symbol = symbolContext?.Symbol;
        if (string.IsNullOrEmpty(symbol))
            return;

        this.RunOnUiThread(() => {
            TriggerOnSymbol(symbol!, UI.Enums.GroupSymbolChangeStatus.NoChartsRequested);
            return;
        });
    }

    private void UpdateTitle(string? title)
    {
        this.RunOnUiThread(() =>
        {
            // A blank title falls back to ComponentTitle.
            Text = string.IsNullOrWhiteSpace(title) ? ComponentTitle : title!;
            return;
        });
    }

    private readonly SingleAssignmentDisposable _contextSubscription = new();
    private readonly SingleAssignmentDisposable _titleSubscription = new();

    public const string ComponentLabel = "Top List";
    /// <summary>
    /// Read from configuration once, when the type is first used, and false if the key is absent.
    /// </summary>
    public static bool IsEnabled = ConfigUtils.GetConfigBoolean("Component.TopList.IsEnabled", false);
}
