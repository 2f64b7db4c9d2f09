using System.Reactive.Concurrency;

namespace RalvoLio.DataClient.Infrastructure
{
    /// <summary>
    /// Hands out the Rx schedulers the services and views observe on.
    /// </summary>
    public interface ISchedulerProvider
    {
        EventLoopScheduler SharedEventLoopScheduler { get; }
        IScheduler DefaultScheduler { get; }
        IScheduler BackgroundScheduler { get; }
        IScheduler UIThreadScheduler { get; }

        EventLoopScheduler CreateEventLoopScheduler(string name);
        ISynchronizedJobQueueScheduler CreateSynchronizedJobQueueScheduler();
        IScheduler CreateScheduler(SynchronizationContext synchronizationContext);
    }

    /// <summary>
    /// A queue of jobs run one at a time in the order they were added.
    /// </summary>
    public interface ISynchronizedJobQueue
    {
        void Enqueue(Action job);
    }

    /// <summary>
    /// A scheduler whose work runs through a synchronized job queue.
    /// </summary>
    public interface ISynchronizedJobQueueScheduler : IScheduler
    {
    }

    /// <summary>
    /// A scheduler that runs work on the UI thread.
    /// </summary>
    public interface IUIThreadScheduler : IScheduler
    {
    }
}
