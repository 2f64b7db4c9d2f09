namespace RalvoLio.DataClient.Notifications
{
    /// <summary>
    /// Tells the windows what happened to orders, locates, alarms and the market.
    /// </summary>
    public interface INotificationService
    {
        IObservable<INotificationEvent> NotificationsObservable { get; }
    }
}
