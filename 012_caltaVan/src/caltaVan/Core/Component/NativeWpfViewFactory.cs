using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Controls;
using caltaVan.Core.Settings;
using caltaVan.ViewModels;

namespace caltaVan.Core.Component;

/// <summary>
/// Builds and tracks <see cref="NativeWpfView"/> instances from the definitions already
/// registered in the service container.
///
/// Every workspace gets its own child scope, from which both its view and its view model
/// are resolved.
/// </summary>
public sealed class NativeWpfViewFactory
{
    private readonly IComponentDefinitionProvider _definitions;
    private readonly IComponentSettingsProvider _settings;
    private readonly IServiceProvider _services;
    private readonly Dictionary<ComponentId, List<NativeWpfView>> _open = new();

    public NativeWpfViewFactory(
        IComponentDefinitionProvider definitions,
        IComponentSettingsProvider settings,
        IServiceProvider services)
    {
        _definitions = definitions;
        _settings = settings;
        _services = services;
    }

    /// <summary>
    /// Builds a workspace by its registry key, or returns <c>null</c> if the key is
    /// unknown or has no view or view-model type. When no further copy is allowed,
    /// the copy already open is returned.
    /// </summary>
    public NativeWpfView? TryCreate(string key)
        => TryCreate(key, instanceId: null, fromRestore: false);

    /// <summary>
    /// Rebuilds one workspace restored from a saved layout, under the instance id the
    /// layout names. Unlike <see cref="TryCreate(string)"/>, it never hands back a copy
    /// that is already open, and it reads the settings saved for that instance.
    /// </summary>
    public NativeWpfView? TryCreate(ComponentId componentId, Guid instanceId)
        => TryCreate(componentId.Name, instanceId, fromRestore: true);

    public NativeWpfView? TryCreate(string key, Guid? instanceId, bool fromRestore)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            return null;
        }

        var definition = _definitions.GetComponent(key);
        if (definition is null)
        {
            return null;
        }

        var options = definition.ComponentOptions;
        if (options.ViewType is null || options.ViewModelType is null)
        {
            return null;
        }

        // A restore skips the cap checks, so restoring a layout can open more copies than
        // MaxInstances allows.
        if (!fromRestore)
        {
            var existing = GetOpen(definition.ComponentId);
            // A MaxInstances of zero means no cap; any other value is the most copies that may be
            // open at once.
            var max = options.MaxInstances == 0
                ? uint.MaxValue
                : options.MaxInstances;

            // Singleton or a cap of one reuses the first open copy rather than building a second.
            if ((options.Singleton || max == 1) && existing.Count > 0)
            {
                return existing[0];
            }

            // At the cap the first open copy is handed back instead of a new one, so callers
            // cannot tell a reuse from a fresh build.
            if (existing.Count >= max)
            {
                return existing[0];
            }
        }

        // A restore reuses the id the saved layout names this workspace by; otherwise a
        // new id is minted.
        var componentInstanceId = new ComponentInstanceId(
            definition.ComponentId,
            instanceId ?? Guid.NewGuid());

        // Each workspace's child scope is owned by the returned view and released in its Dispose,
        // or here if building fails.
        var scope = _services.CreateScope();

        try
        {
            // Before anything is resolved, so a view model that reads its settings in its
            // constructor sees this instance's settings.
            ComponentSettingsScope.Bind(scope.ServiceProvider, _settings, componentInstanceId);

            // Resolved from the scope rather than constructed directly, so its dependencies
            // are satisfied from the workspace's own container.
            var viewModel = (ObservableObject)scope.ServiceProvider.GetRequiredService(options.ViewModelType);
            var view = (FrameworkElement)scope.ServiceProvider.GetRequiredService(options.ViewType);
            view.Focusable = true;
            // The view model is set as the view's data context by hand; the scope resolves the two
            // separately.
            view.DataContext = viewModel;

            // Before the view is wrapped and before InitializeNative runs, so the saved
            // symbol is already set.
            ApplySymbolFromSettings(scope.ServiceProvider, viewModel);

            (var contentElement, var zoomVm) = WrapIntoZoomViewer(view, viewModel);
            // A saved zoom replaces whatever the view model started with, including the fallback
            // of 1 set while wrapping.
            ApplyZoomFromSettings(scope.ServiceProvider, zoomVm);

            if (viewModel is INativeWpfInitializable initializable)
            {
                initializable.InitializeNative(view);
            }

            // A blank or whitespace title falls back to the component name.
            var title = string.IsNullOrWhiteSpace(options.Title) ? definition.ComponentId.Name : options.Title;

            var result = new NativeWpfView()
            {
                ComponentInstanceId = componentInstanceId,
                Caption = title,
                ComponentId = definition.ComponentId,
                Content = contentElement ?? view,
                DefaultSize = options.DefaultSize,
                ViewModel = viewModel,
                Scope = scope,
                OnDisposed = Untrack,
                ZoomViewer = zoomVm,
                SettingsView = CreateSettingsView(scope.ServiceProvider, options.SettingsViewType),
                LinkGroup = ReadLinkGroup(scope.ServiceProvider)
            };

            // Tracking happens last, only once every step has succeeded, so the open list never
            // holds a half-built copy.
            Track(result);

            return result;
        }
        catch
        {
            // Any throw after the scope exists disposes it before rethrowing, so a failed build
            // leaves nothing resolved behind and nothing tracked.
            scope.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Looking up an id creates and stores an empty list for it, so even a query leaves an entry
    /// behind.
    /// </summary>
    private List<NativeWpfView> GetOpen(ComponentId id)
    {
        if (!_open.TryGetValue(id, out var list))
        {
            list = new List<NativeWpfView>();
            _open[id] = list;
        }

        return list;
    }

    private void Track(NativeWpfView view) => GetOpen(view.ComponentId).Add(view);

    /// <summary>
    /// Called from the view's Dispose; the emptied list stays in the dictionary so the next GetOpen
    /// reuses it.
    /// </summary>
    private void Untrack(NativeWpfView view)
    {
        if (_open.TryGetValue(view.ComponentId, out var list))
        {
            list.Remove(view);
        }

        // Forget this instance's settings too.
        _settings.Remove(view.ComponentInstanceId);
    }

    /// <summary>
    /// Gives a <see cref="SymbolViewModel"/> its saved symbol.
    /// </summary>
    private static void ApplySymbolFromSettings(IServiceProvider services, ObservableObject viewModel)
    {
        if (viewModel is not SymbolViewModel symbol)
        {
            return;
        }

        var settings = services.GetService<IComponentSettings>();
        if (settings != null && settings.HasValue("Symbol"))
        {
            // An empty saved symbol is ignored and the view model keeps its own.
            var saved = settings.ValueOf("Symbol", string.Empty);
            if (!string.IsNullOrEmpty(saved))
            {
                symbol.Symbol = saved;
            }
        }
    }

    private static void ApplyZoomFromSettings(IServiceProvider services, ZoomViewerViewModel? zoom)
    {
        if (zoom is null)
        {
            return;
        }

        var settings = services.GetService<IComponentSettings>();
        if (settings != null && settings.HasValue("Zoom"))
        {
            zoom.Zoom = settings.ValueOf("Zoom", 1d);
        }
    }

    /// <summary>
    /// Reads the saved link group; "x" when none is saved.
    /// </summary>
    private static string ReadLinkGroup(IServiceProvider services)
    {
        var settings = services.GetService<IComponentSettings>();
        // With no settings or no saved value the default "x" is returned without normalizing.
        if (settings == null || !settings.HasValue("LinkGroup"))
        {
            return "x";
        }

        return caltaVan.Context.ContextGroups.Normalize(settings.ValueOf("LinkGroup", "x"));
    }

    private (FrameworkElement? contentElement, ZoomViewerViewModel? zoomVm) WrapIntoZoomViewer(
        FrameworkElement element,
        ObservableObject viewModel)
    {
        if (viewModel is not IZoomViewerViewModelProvider provider)
        {
            return (null, null);
        }

        var zoomVm = provider.ZoomViewerViewModel;

        // A zero or negative zoom is reset to 1 so the content is never scaled to nothing or
        // flipped.
        if (zoomVm.Zoom <= 0)
        {
            zoomVm.Zoom = 1.0;
        }

        zoomVm.HideDefaultControls = true;

        var zoomViewer = new ZoomViewer
        {
            DataContext = zoomVm,
            Content = element,
            UseFixedSizeForContainer = false,
        };

        // Workspaces drive their own zoom buttons; the built-in ones stay hidden.
        zoomViewer.BindViewModel(zoomVm);

        return (zoomViewer, zoomVm);
    }

    /// <summary>
    /// Only workspaces whose options name a settings view type get a settings panel; it is resolved
    /// from the workspace's scope.
    /// </summary>
    private FrameworkElement? CreateSettingsView(IServiceProvider provider, Type? type)
        => type is null ? null : (FrameworkElement)provider.GetRequiredService(type);
}
