using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.ViewModels;

namespace caltaVan.Core.Component;

/// <summary>
/// A WPF component built from its <see cref="IComponentDefinition"/>.
/// The caller provides a service provider, from which the component's view and
/// view model are resolved.
/// </summary>
public sealed class GenericWpfComponent : WpfComponent
{
    private readonly IComponentDefinition _definition;

    /// <summary>
    /// A window of the definition: its title (the component's name when none is set), kind,
    /// toolbar buttons, title updates and default size come from the definition's options.
    /// </summary>
    public GenericWpfComponent(IComponentDefinition definition)
        : base(
            string.IsNullOrWhiteSpace(definition.ComponentOptions.Title) ? definition.ComponentId.Name : definition.ComponentOptions.Title,
            definition.ComponentOptions.FormType,
            definition.ComponentOptions.ToolbarButtons)
    {
        _definition = definition;
        DisableUpdateSymbolTitle = definition.ComponentOptions.DisableUpdateSymbolTitle;
        if (definition.ComponentOptions.DefaultSize is { } size)
            Size = size;
    }

    public override ObservableObject CreateViewModel(IServiceProvider services)
    {
        var vmType = _definition.ComponentOptions.ViewModelType
                     ?? throw new InvalidOperationException(
                         $"No view-model type for {_definition.ComponentId.Name}.");

        // The type is resolved from the provider the caller passes, so its lifetime follows that
        // provider.
        return (ObservableObject)services.GetRequiredService(vmType);
    }

    public override FrameworkElement CreateView(IServiceProvider services)
    {
        var viewType = _definition.ComponentOptions.ViewType
                       ?? throw new InvalidOperationException(
                           $"No view type for {_definition.ComponentId.Name}.");

        var view = (FrameworkElement)services.GetRequiredService(viewType);
        // Views are made focusable so the host can move keyboard focus into them.
        view.Focusable = true;
        return view;
    }
}

/// <summary>One creatable workspace: its registry key plus a friendly caption for menus.</summary>
public sealed record OpenWorkspaceInfo(object Token, string Caption);

/// <summary>
/// The hosted form of one workspace, built through the DI container from its
/// <see cref="IComponentDefinition"/>.
///
/// It owns its own service scope: everything the workspace resolved (the view model and
/// what it depends on) lives in that scope and is disposed with the view.
/// </summary>
public sealed class NativeWpfView : IDisposable
{
    public required ComponentInstanceId ComponentInstanceId { get; init; }

    /// <summary>
    /// The type-level identity, shared by every open copy of the same workspace.
    /// </summary>
    public required ComponentId ComponentId { get; init; }
    public required string Caption { get; init; }

    /// <summary>The view, already wrapped in its ZoomViewer when it reports it wants one.</summary>
    public required FrameworkElement Content { get; init; }

    public required System.Drawing.Size? DefaultSize { get; init; }
    public required ObservableObject ViewModel { get; init; }

    /// <summary>For the host's zoom buttons; null when the view model reports no zoom interface.</summary>
    public required ZoomViewerViewModel ZoomViewer { get; init; }

    /// <summary>The view's settings panel; null for workspaces with none.</summary>
    public required FrameworkElement SettingsView { get; init; }

    /// <summary>
    /// Docking panel name for this workspace, derived from its instance id.
    /// </summary>
    public string PanelName => caltaVan.Core.Settings.SettingsKeys.ToPanelName(ComponentInstanceId.InstanceId);

    public required IServiceScope Scope { get; init; }
    public required Action<NativeWpfView> OnDisposed { get; init; }

    /// <summary>This panel's link group; "x" by default.</summary>
    public string LinkGroup { get; set; } = "x";

    private bool _disposed;

    public void Dispose()
    {
        // A second Dispose does nothing, so Untrack and the scope release each run once.
        if (_disposed)
        {
            return;
        }

        _disposed = true;

        // Untrack before releasing the scope.
        OnDisposed(this);

        Scope.Dispose();
    }
}
