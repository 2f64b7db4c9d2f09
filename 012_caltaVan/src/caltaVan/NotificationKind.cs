namespace caltaVan;

/// <summary>What happened to an item a notification is about.</summary>
public enum NotificationKind
{
    Add,
    Modify,
    Remove,
}
