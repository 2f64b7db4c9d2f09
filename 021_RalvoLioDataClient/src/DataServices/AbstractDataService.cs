/*
 * Base for data services. Each instance creates its own MessageProvider, so a stream obtained from
 * MessageStreamFor carries only the messages dispatched through that same instance or its
 * subclass.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ConnectionStatus = RalvoLio.DataClient.Subscriptions.ConnectionStateEnum;

namespace RalvoLio.DataClient.DataServices;

public abstract class AbstractDataService : IDataService
{
    public IObservable<T> MessageStreamFor<T>()
    {
        return MessageProvider.MessageStreamFor<T>();
    }

    public void Dispatch<T>(T message)
    {
        MessageProvider.Dispatch(message);
    }

    public IObservable<ConnectionStatus> CurrentConnectionStatus { get; }
    protected IMessageProvider MessageProvider{ get; } = new MessageProvider();
}
