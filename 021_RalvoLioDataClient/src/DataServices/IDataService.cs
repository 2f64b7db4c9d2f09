using ConnectionStatus = RalvoLio.DataClient.Subscriptions.ConnectionStateEnum;

namespace RalvoLio.DataClient.DataServices;

/// <summary>
/// A data service hands out typed message streams and dispatches messages to them.
/// </summary>
public interface IDataService
{
    IObservable<T> MessageStreamFor<T>();

    void Dispatch<T>(T message);

    IObservable<ConnectionStatus> CurrentConnectionStatus { get; }
}

/// <summary>
/// Publishes messages to the subscribers of their type.
/// </summary>
public interface IMessageProvider
{
    IObservable<T> MessageStreamFor<T>();

    void Dispatch<T>(T message);
}
