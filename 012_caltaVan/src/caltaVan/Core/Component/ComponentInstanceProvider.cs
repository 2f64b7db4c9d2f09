/*
 * Creates, tracks and reactivates component windows. Create resolves a definition and checks its
 * singleton and instance limits against the live windows already tracked. It then creates a host
 * through the definition's factory, tracks it, attaches it to its parent and activates it.
 * Tracking lives in one list guarded by _gate. Each tracked host removes itself and its settings
 * when disposed, and RegisterExisting lets windows made elsewhere join the list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core.Settings;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools.Abstract;
using caltaVan.UI.Main;
using static System.Windows.Forms.MessageBox;

namespace caltaVan.Core.Component;

public sealed class ComponentInstanceProvider : IComponentInstanceProvider
{
    private readonly IComponentDefinitionProvider _definitions;
    // The main form's windows keep their settings with the main form's layout (layout.tlay): their
    // nodes are in a tree of their own, not in the WPF shell's store, which the shell saves to
    // layout.zpa and restores as its own panels.
    private readonly IComponentSettingsProvider _settings = new ComponentSettingsProvider();
    /// <summary>
    /// New entries are appended, so the last matching entry is the newest window. Every read and
    /// write of the list takes _gate.
    /// </summary>
    private readonly List<IComponentInstance> _instances = [];
    private readonly object _gate = new();

    public ComponentInstanceProvider(IComponentDefinitionProvider definitions)
    {
        _definitions = definitions;
    }

    public IComponentInstance Create(string key, ComponentActivationRequest request)
    {
        var definition = _definitions.GetComponent(key);
        return definition != null ? Create(definition, request) : null;
    }

    public IComponentInstance Create(IComponentDefinition definition, ComponentActivationRequest request)
    {
        // A layout restore of a window flagged SkipCreateIfHiddenInLayout and saved hidden creates
        // nothing.
        if (ShouldSkipHiddenLayout(definition, request))
        {
            return null;
        }

        var existing = FindTracked(definition);
        var options = definition.ComponentOptions;
        // Zero counts as unlimited here too, and a limit of 1 is treated as singleton.
        var maxInstances = options.MaxInstances == 0
            ? uint.MaxValue
            : options.MaxInstances;
        var isSingleton = options.Singleton || maxInstances == 1;

        // Reuse hands the request to the newest live window instead of opening another.
        if (existing.Count > 0 && isSingleton)
        {
            return ActivateExisting(existing[^1], request);
        }

        // Example: with MaxInstances 3, three live windows and any overflow behavior but
        // ReuseLast, a message box is shown and null is returned.
        if (existing.Count >= maxInstances)
        {
            if (options.OverflowBehavior == ComponentOverflowBehavior.ReuseLast)
            {
                return ActivateExisting(existing[^1], request);
            }

            var title = string.IsNullOrWhiteSpace(options.Title)
                ? definition.ComponentId.Name
                : options.Title;

            Show($"You’ve reached the maximum number of {title} windows ({maxInstances}). Please close one to continue.");
            return null;
        }

        var host = definition.ComponentFactory.Create(definition);

        // A factory may return null, for example BoundInstanceFactory before Bind; then nothing is
        // tracked.
        if (host == null)
        {
            return null;
        }

        // The host is tracked before Attach and the factory's Activate, and Initialize runs last,
        // after Attach has set whatever the request provides.
        var instance = Track(definition, host);
        Attach(instance, request, isNew: true);
        definition.ComponentFactory.Activate(host, request);

        if (host is IInitializableComponent initializable)
            initializable.Initialize();

        return instance;
    }

    public void RegisterExisting(IComponentDefinition definition, BaseForm host)
    {
        // Unlike Create, this only tracks the host: it is not attached, activated or initialized,
        // and a host that is already tracked is left alone.
        lock (_gate)
        {
            if (_instances.Any(i => ReferenceEquals(i.Host, host)))
            {
                return;
            }

            TrackCore(definition, host);
        }
    }

    public void Remove(BaseForm host)
    {
        lock (_gate)
            _instances.RemoveAll(i => ReferenceEquals(i.Host, host));
    }

    public IReadOnlyList<IComponentInstance> GetInstances(ComponentId componentId)
    {
        lock (_gate)
        {
            return _instances
                .Where(i => i.Definition.ComponentId.Equals(componentId))
                .ToList();
        }
    }

    public IReadOnlyList<T> GetHosts<T>() where T : BaseForm
    {
        lock (_gate)
        {
            return _instances
                .Select(i => i.Host)
                .OfType<T>()
                .ToList();
        }
    }

    private IComponentInstance Track(IComponentDefinition definition, BaseForm host)
    {
        lock (_gate)
        {
            // A host that is already tracked, such as one a BoundInstanceFactory hands out again,
            // keeps its existing instance.
            var existing = _instances.FirstOrDefault(i => ReferenceEquals(i.Host, host));
            return existing ?? TrackCore(definition, host);
        }
    }

    /// <summary>
    /// Callers must hold _gate. A WpfComponent's scope and earlier instance id are reused, and the
    /// final id is written back so host and record agree. The scope's services are then bound to
    /// this instance's settings.
    /// </summary>
    private ComponentInstance TrackCore(IComponentDefinition definition, BaseForm host)
    {
        var wpfHost = host as WpfComponent;
        var scope = wpfHost?.Scope;
        var instanceId = wpfHost?.ComponentInstanceId;
        var instance = new ComponentInstance(
            definition,
            host,
            scope,
            instanceId);

        _instances.Add(instance);

        if (wpfHost != null)
        {
            wpfHost.ComponentInstanceId = instance.ComponentInstanceId;

            if (scope != null)
            {
                ComponentSettingsScope.Bind(scope.ServiceProvider, _settings, instance.ComponentInstanceId);
            }
        }

        // On disposal the instance's settings are dropped and the host is untracked; Remove takes
        // _gate itself.
        host.Disposed += (_, _) =>
        {
            _settings.Remove(instance.ComponentInstanceId);
            Remove(host);
        };

        return instance;
    }

    private List<IComponentInstance> FindTracked(IComponentDefinition definition)
    {
        lock (_gate)
        {
            // Hosts already disposed are excluded, so they never count toward limits and are never
            // reused.
            return _instances
                .Where(i => i.Definition.ComponentId.Equals(definition.ComponentId) &&
                            !i.Host.IsDisposed)
                .ToList();
        }
    }

    private IComponentInstance ActivateExisting(IComponentInstance instance, ComponentActivationRequest request)
    {
        Attach(instance, request, isNew: false);
        instance.Definition.ComponentFactory.Activate(instance.Host, request);
        return instance;
    }

    private static bool ShouldSkipHiddenLayout(IComponentDefinition definition, ComponentActivationRequest request)
    {
        if (!request.FromLayout || !definition.ComponentOptions.SkipCreateIfHiddenInLayout)
        {
            return false;
        }

        // Anything other than a stored true, including missing settings or a non-bool value, means
        // skip. For example, WindowVisibility false or absent skips creation.
        return request.LayoutSettings?.LayoutSettings?.Get("WindowVisibility") as bool? != true;
    }

    private static void Attach(IComponentInstance instance, ComponentActivationRequest request, bool isNew)
    {
        var host = instance.Host;
        // The window takes the symbol as a symbol change, before it is shown: a new window's view
        // model is made with its handle and starts from CurrentSymbol, an open one is handed it.
        // A window restored from a layout keeps the symbol of its settings.
        if (request.Symbol != null && !request.FromLayout)
            host.OnSymbolChange(request.Symbol);

        // Without a parent, only the symbol is applied: no parenting, placement or layout
        // settings.
        var parent = request.Parent;
        if (parent == null)
        {
            return;
        }

        host.MyParentForm = parent;

        // A window restored from a layout gets its settings from the layout and skips the
        // placement and bring-to-front steps below.
        if (request.FromLayout)
        {
            host.LoadedFromLayout = true;

            if (host is OnDemandLayoutForm layoutForm)
            {
                layoutForm.InitializeDefaults();
                // Contains keeps the same form from being added to the parent's list twice.
                if (!parent.OnDemandLayoutForms.Contains(layoutForm))
                    parent.OnDemandLayoutForms.Add(layoutForm);
            }

            host.MdiParent = DataManager.DataManager.IsFloatingWindows ? null : parent;

            if (request.LayoutSettings != null)
            {
                if (host is ISettings settingsHost)
                    settingsHost.CurrentSettings = request.LayoutSettings;
            }

            return;
        }

        if (isNew && host is OnDemandLayoutForm demandLayout &&
            !parent.OnDemandLayoutForms.Contains(demandLayout))
        {
            parent.OnDemandLayoutForms.Add(demandLayout);
        }

        // The window stays hidden while it is parented and placed.
        host.Visible = false;

        // Unless windows float, the window opens inside the main window, as one restored from a layout does.
        host.MdiParent = parent.IsMdiContainer ? parent : null;

        // A default Location leaves the window's position unchanged.
        if (request.Location != default)
            host.Location = request.Location;

        host.ForceBringToFront();
    }
}
