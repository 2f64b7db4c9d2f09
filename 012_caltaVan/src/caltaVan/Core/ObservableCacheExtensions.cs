/*
 * Builds DynamicData pipelines that connect an observable cache or list to a BindingList, with
 * optional scheduler hops and optional transform, filter and sort steps. Every ConnectAndBind
 * overload runs in the same order: connect, apply ObserveOn and then SubscribeOn when a scheduler
 * is given, shape the change sets, bind, and by default wrap the result in DisposeMany. The
 * returned observable is cold, so the BindingList receives nothing until it is subscribed, and
 * disposing that subscription stops the updates. ConflateAfterInitialSnapshot batches a connected
 * cache stream by time but lets its first change set through at once.
 */
using DynamicData;
using DynamicData.Binding;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System;

namespace caltaVan.Core;

public static class ObservableCacheExtensions
{
    public static IObservable<IChangeSet<TObject, TKey>> ConnectAndBind<TObject,TKey>(
        this IObservableCache<TObject, TKey> cache,
        BindingList<TObject> bindingList,
        IScheduler? observeOnScheduler = null,
        IScheduler? subscribeScheduler = null,
        bool disposeMany = true)
        where TKey : notnull
    {
        // Both checks run at call time, before any subscription, so a null argument fails where
        // the pipeline is built.
        ArgumentNullException.ThrowIfNull(cache);
        ArgumentNullException.ThrowIfNull(bindingList);

        var observable = cache.Connect();
        // ObserveOn comes before Bind, so a given scheduler is where the BindingList gets mutated.
        // With null, changes reach the list on whatever thread the cache publishes them.
        observable = observeOnScheduler == null ? observable : observable.ObserveOn(observeOnScheduler);
        observable = subscribeScheduler == null ? observable : observable.SubscribeOn(subscribeScheduler);
        observable = observable.Bind(bindingList);

        // DisposeMany disposes items that implement IDisposable when they leave the stream and
        // when the subscription ends. Pass false when something else owns the items.
        return disposeMany ? observable.DisposeMany() : observable;
    }

    public static IObservable<IChangeSet<TDestination,TKey>> ConnectAndBind<TSource,TKey,TDestination>(
        this IObservableCache<TSource, TKey> cache,
        BindingList<TDestination> bindingList,
        Func<TSource, TDestination> transform,
        IScheduler? observeOnScheduler = null,
        IScheduler? subscribeScheduler = null,
        bool disposeMany = true)
        where TKey : notnull
    {
        ArgumentNullException.ThrowIfNull(cache);
        ArgumentNullException.ThrowIfNull(bindingList);
        var observable = cache.Connect();
        observable = observeOnScheduler == null ? observable : observable.ObserveOn(observeOnScheduler);
        observable = subscribeScheduler == null ? observable : observable.SubscribeOn(subscribeScheduler);
        // The transform runs before binding, so the BindingList holds TDestination values while
        // the change sets keep the source keys.
        var transformedObservable = observable.Transform(transform).Bind(bindingList);
        return disposeMany ? transformedObservable.DisposeMany() : transformedObservable;
    }

    public static IObservable<IChangeSet<TDestination,TKey>> ConnectAndBind<TSource,TKey,TDestination>(
        this IObservableCache<TSource, TKey> cache,
        BindingList<TDestination> bindingList,
        Func<TSource, TDestination> transform,
        IObservable<IComparer<TDestination>> sorter,
        SortAndBindOptions sortAndBindOptioons,
        IScheduler? observeOnScheduler = null,
        IScheduler? subscribeScheduler = null,
        bool disposeMany = true)
        where TKey : notnull
    {
        ArgumentNullException.ThrowIfNull(cache);
        ArgumentNullException.ThrowIfNull(bindingList);
        ArgumentNullException.ThrowIfNull(sorter);
        ArgumentNullException.ThrowIfNull(sortAndBindOptioons);
        var observable = cache.Connect();
        observable = observeOnScheduler == null ? observable : observable.ObserveOn(observeOnScheduler);
        observable = subscribeScheduler == null ? observable : observable.SubscribeOn(subscribeScheduler);
        // SortAndBind keeps the BindingList in the order set by the latest comparer from sorter,
        // and re-sorts when a new comparer is pushed.
        var transformedObservable = observable
            .Transform(transform)
            .SortAndBind(bindingList, sorter, sortAndBindOptioons);
        return disposeMany ? transformedObservable.DisposeMany() : transformedObservable;
    }

    public static IObservable<IChangeSet<TDestination,TKey>> ConnectAndBind<TSource,TKey,TDestination>(
        this IObservableCache<TSource, TKey> cache,
        BindingList<TDestination> bindingList,
        Func<TSource, TDestination> transform,
        IObservable<IComparer<TDestination>> sorter,
        SortAndBindOptions sortAndBindOptions,
        IObservable<Func<TDestination, bool>> filterPredicateChanged,
        bool disposeMany = true,
        IScheduler? observeOnScheduler = null,
        IScheduler? subscribeScheduler = null)
        where TKey : notnull
    {
        ArgumentNullException.ThrowIfNull(cache);
        ArgumentNullException.ThrowIfNull(bindingList);
        ArgumentNullException.ThrowIfNull(sorter);
        ArgumentNullException.ThrowIfNull(sortAndBindOptions);

        var observable = cache.Connect();
        observable = observeOnScheduler == null ? observable : observable.ObserveOn(observeOnScheduler);
        observable = subscribeScheduler == null ? observable : observable.SubscribeOn(subscribeScheduler);

        // Filtering comes after the transform, so the predicate sees TDestination values. Each new
        // predicate re-evaluates the items before they are sorted and bound.
        var transformedObservable = observable
            .Transform(transform)
            .Filter(filterPredicateChanged)
            .SortAndBind(bindingList, sorter, sortAndBindOptions);
        return disposeMany ? transformedObservable.DisposeMany() : transformedObservable;
    }

    public static IObservable<IChangeSet<TDestination>> ConnectAndBind<TSource,TDestination>(
        this IObservableList<TSource> list,
        BindingList<TDestination> bindingList,
        Func<TSource, TDestination> transform,
        IObservable<Func<TSource, bool>>? filterPredicateChanged = null,
        SortExpressionComparer<TSource>? sorter = null,
        IScheduler? observeOnScheduler = null,
        IScheduler? subscribeScheduler = null,
        int listResetThreshold = 0,
        bool disposeMany = true)
    {
        ArgumentNullException.ThrowIfNull(list);
        ArgumentNullException.ThrowIfNull(bindingList);

        var observableList = list.Connect();
        observableList = observeOnScheduler == null ? observableList : observableList.ObserveOn(observeOnScheduler);
        observableList = subscribeScheduler == null ? observableList : observableList.SubscribeOn(subscribeScheduler);
        // Unlike the cache overloads, filter and sort act on source items before Transform, so the
        // predicate and comparer take TSource. Either step is skipped when null.
        if (filterPredicateChanged != null)
            observableList = observableList.Filter(filterPredicateChanged);
        if (sorter != null)
            observableList = observableList.Sort((IComparer<TSource>)sorter);
        // listResetThreshold goes straight to DynamicData's Bind as its reset threshold. The plain
        // list overload below always passes 0.
        var boundList = observableList.Transform(transform, false).Bind(bindingList, listResetThreshold);
        return disposeMany ? boundList.DisposeMany() : boundList;
    }

    public static IObservable<IChangeSet<TData>> ConnectAndBind<TData>(
        this IObservableList<TData> list,
        BindingList<TData> bindingList,
        IScheduler? observeOnScheduler = null,
        IScheduler? subscribeScheduler = null,
        bool disposeMany = true)
    {
        ArgumentNullException.ThrowIfNull(list);
        ArgumentNullException.ThrowIfNull(bindingList);
        var observable = list.Connect();
        observable = observeOnScheduler == null ? observable : observable.ObserveOn(observeOnScheduler);
        observable = subscribeScheduler == null ? observable : observable.SubscribeOn(subscribeScheduler);
        var boundList = observable.Bind(bindingList, 0);
        return disposeMany ? boundList.DisposeMany() : boundList;
    }

    public static IObservable<IChangeSet<TObject, TKey>> ConflateAfterInitialSnapshot<TObject, TKey>(
        this IObservable<IChangeSet<TObject, TKey>> source,
        TimeSpan window)
        where TKey : notnull
    {        
        ArgumentNullException.ThrowIfNull(source);
        // Publish shares one subscription to source between both branches. Take(1) passes the
        // first change set, the snapshot Connect emits, through immediately. Later change sets are
        // collected per window, empty windows are dropped, and FlattenBufferResult merges each
        // batch into one change set. For example, with a 100 ms window, three updates inside one
        // window arrive as a single change set when that window closes.
        return source.Publish(shared =>
            shared.Take(1).Merge(
                shared.Skip(1)
                    .Buffer(window)
                    .Where(changeSets => changeSets.Count != 0)
                    .FlattenBufferResult()));
    }
}
