/*
 * Lists kinds of risk event; UNKNOWN is zero, the enum's default value.
 */
namespace RalvoLio.BaseClasses.Enums.DraleNex
{
    public enum RiskEventType
    {
        UNKNOWN = 0,
        AUTO_SELL_OUT = 1,
        MANAGER_SELL_OPEN_EXPOSURE = 2,
        MANAGER_SELL_EQUITY_PERCENT = 3,
        USER_SELL_OUT = 4
    }
}
