/*
 * Dialog icon codes; aliases share values, for example Error, Hand and Stop all equal 0x10.
 */
namespace caltaVan.UI.Dialogs;

public enum MBIcon
{
    None = 0x0,
    Error = 0x10,
    Hand = 0x10,
    Stop = 0x10,
    Question = 0x20,
    Exclamation = 0x30,
    Warning = 0x30,
    Asterisk = 0x40,
    Information = 0x40
}
