/*
 * Exposes a mutable list of VisualObject instances.
 */
namespace caltaVan.UI.DebugTools;

using System.Collections.Generic;

public interface IVisualObjectList
{
    IList<VisualObject> VisualObjects { get; }
}
