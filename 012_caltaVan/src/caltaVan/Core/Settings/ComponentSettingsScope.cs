/*
 * Resolves the ComponentSettingsBinder from the service provider, points it at the given
 * instance's settings node and returns that node.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core.Component;

namespace caltaVan.Core.Settings;

public static class ComponentSettingsScope
{
    public static IComponentSettings Bind(this IServiceProvider services, IComponentSettingsProvider provider, ComponentInstanceId componentId)
    {
        ComponentSettingsBinder binder = services.GetRequiredService<ComponentSettingsBinder>();
        binder.Node = provider.SettingsFor(componentId);
        return binder.Node;
    }
}
