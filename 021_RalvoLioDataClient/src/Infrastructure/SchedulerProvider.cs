/*
 * Supplies Rx schedulers: two process-wide event-loop threads, the default scheduler, new named
 * event loops on demand, and schedulers backed by a SynchronizedJobQueue. The queue runs enqueued
 * actions one at a time in enqueue order on thread-pool threads, starting a worker only when none
 * is active. SynchronizedJobQueueScheduler wraps each action in a JobItem and puts its Run on that
 * queue, so work from one scheduler never overlaps; delayed work waits on a default-scheduler
 * timer before joining the queue.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;

namespace RalvoLio.DataClient.Infrastructure {
    public partial class SchedulerProvider : ISchedulerProvider
    {
        /// <summary>
        /// Static, so every SchedulerProvider instance hands out the same two threads; IsBackground
        /// lets the process exit while they are running.
        /// </summary>
        private static readonly EventLoopScheduler _shared = new(t => new(t) { IsBackground = true, Name = "Shared Event Loop" });
        private static readonly EventLoopScheduler _backgroundScheduler = new(t => new(t) { IsBackground = true, Name = "Background Event Loop"});

        public EventLoopScheduler SharedEventLoopScheduler => _shared;
        public IScheduler DefaultScheduler => Scheduler.Default;
        public IScheduler BackgroundScheduler => _backgroundScheduler;
        
        /// <summary>
        /// Each call starts a separate event-loop thread; nothing here keeps a reference, so
        /// disposing it is left to the caller.
        /// </summary>
        public EventLoopScheduler CreateEventLoopScheduler(string name) {
            return new(t => new(t) { IsBackground = true, Name = name });
        }

        public ISynchronizedJobQueueScheduler CreateSynchronizedJobQueueScheduler() {
            return new SynchronizedJobQueueScheduler(new SynchronizedJobQueue());
        }
    }

    public class SynchronizedJobQueue : ISynchronizedJobQueue {
        private readonly Queue<Action> _jobs = new();

        /// <summary>
        /// True while a worker is draining the queue; read and written only under the _jobs lock so
        /// at most one worker exists at a time.
        /// </summary>
        private bool _queueIsActive;
        

        public void Enqueue(Action job) {
            lock(_jobs) {
                _jobs.Enqueue(job);

                if(!_queueIsActive) {
                    _queueIsActive = true;

                    ThreadPool.UnsafeQueueUserWorkItem(ProcessJobQueue, null);
                }
            }
        }

        /// <summary>
        /// Each job is taken under the lock but run outside it, so a job may enqueue more work
        /// without deadlocking; clearing _queueIsActive under the same lock that checks Count means
        /// a concurrent Enqueue either is seen here or starts a new worker.
        /// </summary>
        private void ProcessJobQueue(object? state) {
            while(true) {
                Action job;
                lock(_jobs) {
                    if(_jobs.Count is 0) {
                        _queueIsActive = false;
                        break;
                    }

                    job = _jobs.Dequeue();
                }

                try {
                    job();
                }
                catch {
                    // A failing job hands the rest of the queue to a fresh worker before
                    // rethrowing; _queueIsActive stays true so Enqueue does not start a second
                    // one.
                    ThreadPool.UnsafeQueueUserWorkItem(ProcessJobQueue, null);
                    throw;
                }
            }
        }
    }
    
    public sealed class SynchronizedJobQueueScheduler : LocalScheduler, ISynchronizedJobQueueScheduler {
        private readonly ISynchronizedJobQueue _jobQueue;

        public SynchronizedJobQueueScheduler(ISynchronizedJobQueue jobQueue) { _jobQueue = jobQueue; }

        public override IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) {
            ArgumentNullException.ThrowIfNull(action);

            var item = new JobItem<TState>(this, state, action);
            _jobQueue.Enqueue(item.Run);

            return item;
        }

        public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action) {
            ArgumentNullException.ThrowIfNull(action);

            // Normalize turns negative delays into zero, so past-due work is queued at once.
            var dt = Scheduler.Normalize(dueTime);
            if(dt.Ticks is 0L)
                return Schedule(state, action);

            // A nonzero delay waits on a timer, then the work joins the queue as immediate work.
            var job = new SingleAssignmentDisposable();
            var timer = Scheduler.Default.Schedule(dt, () => job.Disposable = Schedule(state, action));
            return new CompositeDisposable(timer, job);
        }

        private sealed class JobItem<TState> : IDisposable {
            private readonly BooleanDisposable _cancellationToken = new();
            private readonly TState _state;
            private readonly IScheduler _scheduler;
            private readonly Func<IScheduler, TState, IDisposable> _action;
        
            private IDisposable? _inner;
            
            
            public JobItem(IScheduler scheduler, TState state, Func<IScheduler, TState, IDisposable> action) {
                _state = state;
                _scheduler = scheduler;
                _action = action;
            }

            /// <summary>
            /// Skips the action if the item was disposed first; afterwards the flag is disposed so
            /// a later Dispose only tears down what the action returned.
            /// </summary>
            public void Run() {
                if (_cancellationToken.IsDisposed)
                    return;
                
                _inner = _action(_scheduler, _state);
                _cancellationToken.Dispose();
            }
            
            public void Dispose() {
                _inner?.Dispose();
                _cancellationToken.Dispose();
            }
        }
    }
}
