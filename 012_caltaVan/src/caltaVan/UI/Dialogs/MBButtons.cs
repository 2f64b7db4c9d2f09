/*
 * Button sets a message dialog can offer, from a single OK to Yes, No and Cancel.
 */
namespace caltaVan.UI.Dialogs;

public enum MBButtons
{
    OK,
    OKCancel,
    YesNoCancel,
    YesNo
}
