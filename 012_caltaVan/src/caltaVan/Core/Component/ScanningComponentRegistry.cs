/*
 * Builds the registry once, at construction, from declarations found in an assembly or passed in
 * directly, keeping only enabled ones and turning each into a definition.
 */
using System.Reflection;

namespace caltaVan.Core.Component;

public sealed class ScanningComponentRegistry : AbstractComponentRegistry
{
    public ScanningComponentRegistry(Assembly assembly) : this(assembly.DiscoverDeclarations())
    {
    }

    public ScanningComponentRegistry(IReadOnlyList<(Type type, ComponentDeclarationAttribute declaration)> declarations)
    {
        Components = declarations
            .Where(d => d.declaration.IsEnabled())
            .Select(d => d.declaration.AsComponentDefinition(d.type))
            .ToList();
    }
}
