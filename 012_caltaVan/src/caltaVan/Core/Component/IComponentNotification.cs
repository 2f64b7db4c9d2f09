namespace caltaVan.Core.Component;

/// <summary>A message a component shows its user for a while.</summary>
public interface IComponentNotification
{
    string? Message { get; }

    NotificationKind NotificationKind { get; }

    /// <summary>How long the message is shown.</summary>
    TimeSpan DisplayTime { get; }
}
