/*
 * Registries expose a read-only set of component definitions and an override flag; subclasses fill
 * both through protected setters, and Components is empty until set.
 */
namespace caltaVan.Core.Component;

public abstract class AbstractComponentRegistry : IComponentRegistry
{
    public IReadOnlyCollection<IComponentDefinition> Components { get; protected set; } =
         Array.Empty<IComponentDefinition>();

    public bool AllowOverride { get; protected set; }
}

public class SimpleComponentRegistry : AbstractComponentRegistry
{
    public SimpleComponentRegistry(IReadOnlyCollection<IComponentDefinition> components, bool allowOverride = false)
    {
        Components = components;
        AllowOverride = allowOverride;
    }
}
