/*
 * Immutable notification: optional message, its kind, and how long it is displayed.
 */
namespace caltaVan.Core.Component;

public record ComponentNotification(string? Message, NotificationKind NotificationKind, TimeSpan DisplayTime)
    : IComponentNotification;
