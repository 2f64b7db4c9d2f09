/*
 * Lets a control react through one callback after colors have been set on its controls.
 */
namespace caltaVan.UI;

public interface IWithColoring
{
    void OnAfterSetColorsOnControls();
}
