/*
 * A type-filtered publish/subscribe hub built on one Subject<object>. Dispatch pushes any value
 * into the subject, and MessageStreamFor<T> passes on only values of type T. Subscribers receive
 * only messages dispatched after they subscribe.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace RalvoLio.DataClient.DataServices;

internal class MessageProvider : IMessageProvider, IDisposable
{
    private readonly Subject<object> _messageSubject = new ();
    
    public IObservable<T> MessageStreamFor<T>()
    {
        // A null message fails the `is T` test and is dropped. A stream for a base type or
        // interface also receives every derived message.
        return _messageSubject
            .Where(x => x is T)
            .Select(x => (T)x);
    }

    public void Dispatch<T>(T message)
    {
        _messageSubject.OnNext(message);
    }
    
    public void Dispose()
    {
        _messageSubject?.Dispose();
    }
}

internal static class MessageProviderExtensions
{
    public static IDisposable Subscribe<T>(this IMessageProvider messageProvider, Action<T> onNext)
    {
        return messageProvider.MessageStreamFor<T>().Subscribe(onNext);
    }
}
