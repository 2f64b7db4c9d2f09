/*
 * Default dialog button choice; values step by 0x100 and share no bits with the MBIcon values.
 */
namespace caltaVan.UI.Dialogs;

public enum MBDefaultButton
{
    Button1 = 0x0,
    Button2 = 0x100,
    Button3 = 0x200
}
