namespace obmeno.order
{
    /// <summary>The notification engine: sends e-mail and SMS notifications.</summary>
    public interface INotificationEngine
    {
        void sendNotificationMessage(NotificationMessage a_msg);
    }
}
