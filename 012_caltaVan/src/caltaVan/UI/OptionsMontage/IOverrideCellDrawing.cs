/*
 * Reports whether a cell's drawing is overridden for a given value and property.
 */
using caltaVan.FastGrid.VisualModels;

namespace caltaVan.UI.OptionsMontage;

public interface IOverrideCellDrawing<in T> {
  bool IsCellRenderOverridden(T value, string propertyName, CellDrawInfo cellDrawInfo);
}
