/*
 * Wraps one process-wide Dispatcher and counts, for each calling member and line, how many
 * dispatcher calls were made and how many have ended. Initialize must run before Instance is used;
 * only the first call's dispatcher is kept. Queued calls count as finished through a continuation
 * on the operation's task, while blocking Invoke calls count as finished in a finally block.
 * GetCallSiteStats reads the shared counters without locking, so its figures may lag calls that
 * are still in flight.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;

namespace caltaVan.Core.Utils;

/// <summary>
/// <see cref="Dispatcher.Invoke(Action)"/> / <see cref="Dispatcher.Invoke{TResult}(Func{TResult})"/> /
/// <see cref="Dispatcher.InvokeAsync(Action, DispatcherPriority)"/> (and queued <see cref="Dispatcher.BeginInvoke(Delegate)"/>)
/// wrapper with per-trace-line counters (<see cref="Invoked"/> vs <see cref="Finished"/>).
/// Invoke(Func) counts Finished only after the delegate returns on the pump (use <see cref="InvokeAsync{TResult}(Func{TResult}, DispatcherPriority, string, int)"/> for awaited work).
/// Queued BeginInvoke / InvokeAsync (non-generic) count Finished when the operation completes (<see cref="DispatcherOperation.Task"/>) — satisfies await / <see cref="System.Threading.Tasks.Task.WhenAll(IEnumerable{System.Threading.Tasks.Task})"/>.
/// </summary>
public readonly record struct DispatcherWrapperCallSiteStats(
    string CalledLineKey,
    long Invoked,
    long Finished,
    long Unfinished);

public sealed class DispatcherWrapper
{
    /// <summary>
    /// Plain fields, not properties, so that Interlocked can take them by reference.
    /// </summary>
    private sealed class SiteCounters
    {
        public long Invoked;
        public long Finished;
    }

    private static DispatcherWrapper? _instance;

    private readonly Dispatcher _dispatcher;
    private readonly ConcurrentDictionary<string, SiteCounters> _sites = new(StringComparer.Ordinal);

    private DispatcherWrapper(Dispatcher dispatcher) => _dispatcher = dispatcher;

    public static void Initialize(Dispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(dispatcher);
        var created = new DispatcherWrapper(dispatcher);
        // Only the first call stores an instance; later calls build a wrapper that is then
        // discarded.
        var existing = Interlocked.CompareExchange(ref _instance, created, null);
        // A second call with the same dispatcher is silently ignored; only a different dispatcher
        // is traced.
        if (existing is not null && !ReferenceEquals(existing.Dispatcher, dispatcher))
        {
            Trace.WriteLine(
                "DispatcherWrapper.Initialize ignored: already initialized; second call used a different Dispatcher — stats use the first dispatcher only.");
        }
    }


    public static DispatcherWrapper Instance =>
        _instance ?? throw new InvalidOperationException("DispatcherWrapper.Initialize must be called before use.");
    
    public static DispatcherWrapper? InstanceOrNull => _instance;

    public Dispatcher Dispatcher => _dispatcher;
    
    public bool CheckAccess() => _dispatcher.CheckAccess();

    /// <summary>
    /// Member plus line, for example "OnTick:42"; the same member calling from two lines gets two
    /// separate counters.
    /// </summary>
    private static string SiteKey(string member, int line) => $"{member}:{line}";

    private SiteCounters Counters(string member, int line) =>
        _sites.GetOrAdd(SiteKey(member, line), _ => new SiteCounters());

    private static void WhenOperationEnds(DispatcherOperation op, SiteCounters c)
    {
        // The continuation has no completion filter, so faulted or canceled operations also count
        // as finished. ExecuteSynchronously keeps the increment on the completing thread.
        _ = op.Task.ContinueWith(
            _ => Interlocked.Increment(ref c.Finished),
            CancellationToken.None,
            TaskContinuationOptions.DenyChildAttach | TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);
    }

    /// <summary>
    /// Snapshot of UI-thread call-site metrics: <see cref="DispatcherWrapperCallSiteStats.Invoked"/> per trace line,
    /// <see cref="DispatcherWrapperCallSiteStats.Finished"/> when the delegate has returned (including from <see cref="Invoke(System.Action)"/> after the pump finishes it),
    /// and <see cref="DispatcherWrapperCallSiteStats.Unfinished"/> (= Invoked − Finished). Sorted by Unfinished descending, then call-site key.
    /// </summary>
    public IReadOnlyList<DispatcherWrapperCallSiteStats> GetCallSiteStats() =>
        _sites
            .Select(kv =>
            {
                // Interlocked.Read keeps each 64-bit read atomic even on 32-bit processes. The two
                // values are read separately, so a call that ends in between can make Finished
                // look ahead of this Invoked figure.
                long inv = Interlocked.Read(in kv.Value.Invoked);
                long fin = Interlocked.Read(in kv.Value.Finished);
                return new DispatcherWrapperCallSiteStats(kv.Key, inv, fin, inv - fin);
            })
            .OrderByDescending(s => s.Unfinished)
            .ThenBy(s => s.CalledLineKey, StringComparer.Ordinal)
            .ToList();

    public DispatcherOperation BeginInvoke(DispatcherPriority priority,
        Action action,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0)
    {
        var c = Counters(member, line);
        var op = _dispatcher.BeginInvoke(priority, (Action)(() => action()));
        // Invoked is raised before the completion continuation is attached. An operation that has
        // already completed still runs the continuation, so Finished cannot be raised before
        // Invoked.
        Interlocked.Increment(ref c.Invoked);
        WhenOperationEnds(op, c);
        return op;
    }

    public DispatcherOperation InvokeAsync(System.Action callback, DispatcherPriority priority = DispatcherPriority.Normal,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0)
    {
        var c = Counters(member, line);
        // Routed through the generic InvokeAsync with a dummy true result; the typed operation is
        // returned as a plain DispatcherOperation.
        var op = _dispatcher.InvokeAsync<bool>(() => { callback.Invoke(); return true; }, priority);
        Interlocked.Increment(ref c.Invoked);
        WhenOperationEnds(op, c);
        return op;
    }

    public DispatcherOperation<TResult> InvokeAsync<TResult>(Func<TResult> callback,
        DispatcherPriority priority = DispatcherPriority.Normal,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0)
    {
        var c = Counters(member, line);
        var op = _dispatcher.InvokeAsync(() => callback(), priority);
        Interlocked.Increment(ref c.Invoked);
        WhenOperationEnds(op, c);
        return op;
    }

    /// <summary>
    /// Forwards the caller's member and line explicitly, so the counters record the original call
    /// site and not this overload.
    /// </summary>
    public DispatcherOperation BeginInvoke(Action action, DispatcherPriority priority,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0) =>
        BeginInvoke(priority, action, member, line);

    public DispatcherOperation BeginInvoke(Action action,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0) =>
        BeginInvoke(DispatcherPriority.Normal, action, member, line);

    /// <summary>
    /// Hands back the operation's task, which awaiting callers and Task.WhenAll can use.
    /// </summary>
    public Task InvokeAsyncTask(Action callback, DispatcherPriority priority = DispatcherPriority.Normal,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0) =>
        InvokeAsync(callback, priority, member, line).Task;

    public Task<TResult> InvokeAsyncTask<TResult>(Func<TResult> callback,
        DispatcherPriority priority = DispatcherPriority.Normal,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0) =>
        InvokeAsync(callback, priority, member, line).Task;
    
    public void Invoke(
        Action action,
        DispatcherPriority priority = DispatcherPriority.Normal,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0)
    {
        var c = Counters(member, line);
        // Counted before the blocking call. While the caller waits, this site shows one unfinished
        // call.
        Interlocked.Increment(ref c.Invoked);
        try
        {
            _dispatcher.Invoke(action, priority);
        }
        finally
        {
            // Raised in finally, so an exception thrown by the action still counts the call as
            // finished.
            Interlocked.Increment(ref c.Finished);
        }
    }

    public TResult Invoke<TResult>(
        Func<TResult> callback,
        DispatcherPriority priority = DispatcherPriority.Normal,
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0)
    {
        var c = Counters(member, line);
        Interlocked.Increment(ref c.Invoked);
        try
        {
            return _dispatcher.Invoke(callback, priority);
        }
        finally
        {
            Interlocked.Increment(ref c.Finished);
        }
    }
}
