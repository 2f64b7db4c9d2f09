/*
 * Rx scheduler that runs work on a WPF Dispatcher. It runs inline when already on that thread or
 * once shutdown has begun, and otherwise queues the work with BeginInvoke at the set priority
 * (Render by default). Delayed work is timed on Scheduler.Default and then dispatched in the same
 * way.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Windows.Threading;
using RalvoLio.DataClient.Infrastructure;


namespace caltaVan.Core.Utils;

/// <summary>
/// Rx scheduler that targets the view dispatcher.
/// Use this instead of TaskPoolScheduler when doing work for a View dispatcher.
/// </summary>
public sealed class ViewDispatcherRxScheduler : LocalScheduler, IUIThreadScheduler
{
	private readonly Dispatcher _dispatcher;
	private readonly DispatcherPriority _priority;

	public ViewDispatcherRxScheduler(
		Dispatcher dispatcher,
		DispatcherPriority priority = DispatcherPriority.Render)
	{
		_dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
		_priority = priority;
	}

	public override IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
	{
		ArgumentNullException.ThrowIfNull(action);

		// Returned at once so the caller can cancel before the queued action runs.
		var disposable = new SingleAssignmentDisposable();

		// Once shutdown has started the action runs inline on the calling thread instead of being
		// queued.
		if (_dispatcher.CheckAccess() || _dispatcher.HasShutdownStarted)
		{
			disposable.Disposable = action(this, state); // direct invoke
			return disposable;
		}

		// Schedule with BeginInvoke using the specified priority.
		_dispatcher.BeginInvoke(_priority, new Action(() =>
		{
			// A handle disposed before dispatch skips the action.
			if (!disposable.IsDisposed)
				disposable.Disposable = action(this, state);

			return;
		}));

		return disposable;
	}

	public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
	{
		ArgumentNullException.ThrowIfNull(action);

		// Normalize turns negative delays into zero, so these run immediately.
		if (Scheduler.Normalize(dueTime).Ticks == 0)
			return Schedule(state, action);
		else return Scheduler.Default.Schedule(state, dueTime, (_, st) =>
		{
			// The inner handle is discarded; disposing the returned handle cancels only the
			// pending delay.
			Schedule(st, action);
			return Disposable.Empty;
		});
	}
}
