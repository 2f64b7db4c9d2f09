/*
 * Lists component kinds: a default, a button, a dropdown and a popup control.
 */
namespace caltaVan.Components;

public enum ComponentType
{
    Default,
    Button,
    DropDown,
    PopupControl
}
