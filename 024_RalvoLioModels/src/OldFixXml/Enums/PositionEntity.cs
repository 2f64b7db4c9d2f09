/*
 * Account type and day/overnight codes; only DayOvernightEnum names 0, so unset fields differ.
 */
namespace RalvoLio.Models.OldFixXml.Enums
{
    public enum AccountTypeEnum
    {
        Unknown = -1,
        Cash = 1,
        Margin = 2,
        Short = 3,
    }

    public enum DayOvernightEnum
    {
        Unknown = -1,
        Day = 0,
        Overnight = 1,
    }
}
