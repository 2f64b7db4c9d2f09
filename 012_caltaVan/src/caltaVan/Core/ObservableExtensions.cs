/*
 * Turns INotifyPropertyChanged and IBindingList events into Rx observables, with Observe building
 * a single-property value stream on top of ObservePropertyChanged. Subscription helpers either
 * keep async handler failures from ending a stream or time each emission through the metrics
 * service resolved by ServicesUtils.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace caltaVan.Core;

public static class ObservableExtensions
{
    public static IObservable<EventPattern<T, PropertyChangedEventArgs>> ObservePropertyChanged<T>(this T self)
    where T : INotifyPropertyChanged
    {
        // FromEventPattern attaches a handler per subscription and detaches it on dispose. The
        // sender is cast back to T for a typed source.
        return Observable
            .FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => self.PropertyChanged += h,
                h => self.PropertyChanged -= h)
            .Select(e => new EventPattern<T, PropertyChangedEventArgs>((T)e.Sender, e.EventArgs));
    }

    public static IObservable<TValue> Observe<TSource, TValue>(this TSource source, Expression<Func<TSource, TValue>> expression, bool fireOnEmpty = true, bool startWithCurrentValue = false)
        where TSource : INotifyPropertyChanged
    {
        // Only a direct member access such as x => x.Name passes. For x => x.A.B the outer member
        // B is the name matched, and a body wrapped in a conversion is not a MemberExpression and
        // throws.
        var body = expression.Body as MemberExpression;
        if (body == null)
        {
            throw new ArgumentException("invalid expression", nameof(expression));
        }

        var propertyName = body.Member.Name;
        var accessor = expression.Compile();

        var changes = source
            .ObservePropertyChanged()
            .Where(e => e.EventArgs.PropertyName == propertyName || fireOnEmpty && string.IsNullOrEmpty(e.EventArgs.PropertyName))
            .Select(e => accessor(source));

        if (startWithCurrentValue)
        {
            // The current value is read now, when Observe is called, not at subscription.
            return changes.StartWith(accessor(source));
        }

        return changes;
    }

    public static IDisposable SubscribeAndHandleAllExceptionsAsync<T>(this IObservable<T> source, Func<T, Task> onNextAsync, Func<Exception, bool, Task>? onErrorAsync = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(onNextAsync);

        // Each item becomes a deferred async call, and Concat runs the calls one at a time in
        // arrival order, so a slow handler delays the ones after it. With onErrorAsync, a handler
        // failure is reported with false and the stream continues; without it, the failure is
        // rethrown and ends the stream.
        var safeObservable = source.Select(x => Observable.FromAsync(async _ =>
        {
            try
            {
                await onNextAsync(x);
            }
            catch (Exception ex)
            {
                if (onErrorAsync == null)
                {
                    throw;
                }

                await onErrorAsync(ex, false);
            }
        })).Concat();

        if (onErrorAsync != null)
        {
            // Errors that still end the sequence, from source or from onErrorAsync itself, are
            // reported with true, and the stream then completes instead of faulting.
            safeObservable = safeObservable.Catch<Unit, Exception>(x => Observable.FromAsync(_ => onErrorAsync(x, true)));
        }

        return safeObservable.Subscribe();
    }

    /// <summary>
    /// Subscribes with per-emission timing into the UI framework's <c>AppHealthMetrics</c> service,
    /// tagged as <see cref="caltaVan.UIFramework.UiUpdateTrigger.Rx"/> with the given component name.
    /// </summary>
    public static IDisposable SubscribeTimed<T>(this IObservable<T> source, string component, Action<T> onNext, Action<Exception>? onError = null)
    {
        return SubscribeTimed<T>(source, component, null, onNext, onError);
    }

    /// <summary>
    /// As <see cref="SubscribeTimed{T}(IObservable{T}, string, Action{T}, Action{Exception}?)"/>, with an
    /// optional symbol tag so per-symbol Rx handling cost can be attributed by symbol.
    /// </summary>
    public static IDisposable SubscribeTimed<T>(this IObservable<T> source, string component, string? symbol, Action<T> onNext, Action<Exception>? onError = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(onNext);

        // The metrics service is looked up once, when this method is called, and shared by every
        // emission.
        var metrics = ServicesUtils.ServiceForView<UIFramework.IAppHealthMetrics>();

        Action<T> timed = value =>
        {
            // The using scope ends the measurement even if onNext throws.
            using (metrics.MeasureUiUpdate(component, UIFramework.UiUpdateTrigger.Rx, symbol))
            {
                onNext(value);
            }
        };

        return onError == null
            ? source.Subscribe(timed)
            : source.Subscribe(timed, onError);
    }

    /// <summary>
    /// Wraps each emission's synchronous UI handling in a scope on the UI framework's
    /// <c>AppHealthMetrics</c> service, tagged as <see cref="caltaVan.UIFramework.UiUpdateTrigger.Rx"/>.
    /// </summary>
    public static IObservable<T> TimeUiUpdates<T>(this IObservable<T> source, string component)
    {
        ArgumentNullException.ThrowIfNull(source);
        return Observable.Create<T>(observer =>
        {
            var metrics = ServicesUtils.ServiceForView<UIFramework.IAppHealthMetrics>();
            // The service is resolved per subscription inside Create. The measured time covers
            // observer.OnNext, including any downstream work that runs synchronously; errors and
            // completion pass through untimed.
            return source.Subscribe(value =>
            {
                using (metrics.MeasureUiUpdate(component, UIFramework.UiUpdateTrigger.Rx))
                {
                    observer.OnNext(value);
                }
            }, observer.OnError, observer.OnCompleted);
        });
    }

    /// <summary>
    /// Observes ListChanged on <see cref="IBindingList"/> without requiring IBindingList{T}.
    /// </summary>
    public static IObservable<ListChangedEventArgs> ObserveListChanges(this IBindingList bindingList)
    {
        ArgumentNullException.ThrowIfNull(bindingList);
        return Observable
            .FromEventPattern<ListChangedEventHandler, ListChangedEventArgs>(
                h => bindingList.ListChanged += h,
                h => bindingList.ListChanged -= h)
            .Select(ea => ea.EventArgs);
    }
}
