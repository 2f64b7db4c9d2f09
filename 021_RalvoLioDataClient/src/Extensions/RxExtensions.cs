/*
 * Wraps an observable with debug logging of each subscription, item, error and completion. Each
 * log line carries the caller's label and the managed thread id, which shows the thread each Rx
 * callback runs on.
 */
using BaseUtils;
using System.Reactive.Linq;
using System.Threading;

namespace RalvoLio.DataClient.Extensions;

using Logging = BaseUtils.Logging;
public static class RxExtensions
{
    public static IObservable<T> LogWithThread<T>(this IObservable<T> observable, string messageText = "")
    {
        // Defer logs on every Subscribe, on the subscribing thread, not once when LogWithThread is
        // called. Items pass through unchanged.
        return Observable.Defer(() =>
        {
            Logging.Log("Debug", "Rx Observable Subscription", $"{messageText} Thread: {Thread.CurrentThread.ManagedThreadId}");

            return observable
                .Do(
                    onNext: (onNext) => Logging.Log("Debug", $"Rx Observable OnNext {onNext}", $"{messageText} Thread: {Thread.CurrentThread.ManagedThreadId}"),
                    onError: (ex) => Logging.Log("Debug", "Rx Observable Exception", $"{messageText} – OnError Thread: {Thread.CurrentThread.ManagedThreadId}\n{ex}"),
                    onCompleted: () => Logging.Log("Debug", "Rx Observable Completed", $"{messageText} Thread: {Thread.CurrentThread.ManagedThreadId}")
                );
        });
    }
}
