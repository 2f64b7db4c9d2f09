/*
 * Exposes a read-only list of component entries, with methods to add an entry or a separator.
 */
using System.Collections.Generic;

namespace caltaVan.Components;

public interface IComponentsForToolbarService
{
    IReadOnlyList<ComponentInfo> Components { get; }

    void Add(ComponentInfo componentInfo);

    void AddSeparator();
}
