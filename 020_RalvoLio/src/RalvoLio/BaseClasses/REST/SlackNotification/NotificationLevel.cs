/*
 * Ranks notification levels from None (0) up to Error (3).
 */
namespace RalvoLio.BaseClasses.REST.SlackNotification
{
    public enum NotificationLevel
    {
        None = 0,
        Info = 1,
        Warn = 2,
        Error = 3
    }
}
