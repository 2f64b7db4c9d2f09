using System.Reactive.Concurrency;

namespace RalvoLio.DataClient.Infrastructure {
    public partial class SchedulerProvider
    {
        /// <summary>
        /// The context of the thread that created the provider (the UI thread, where the host is
        /// built); without one, work runs on the current thread.
        /// </summary>
        private readonly SynchronizationContext _creatorContext = SynchronizationContext.Current;

        public IScheduler UIThreadScheduler => _creatorContext != null ? CreateScheduler(_creatorContext) : CurrentThreadScheduler.Instance;

        public IScheduler CreateScheduler(SynchronizationContext synchronizationContext) {
            return new SynchronizationContextScheduler(synchronizationContext);
        }
    }
}
