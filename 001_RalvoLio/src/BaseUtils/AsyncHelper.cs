using System;
using System.Threading.Tasks;

namespace BaseUtils
{
    /// <summary>
    /// Runs asynchronous work from synchronous code.
    /// </summary>
    public static class AsyncHelper
    {
        /// <summary>
        /// Runs the work on the thread pool and waits for it, so a caller holding a UI context
        /// cannot deadlock on it; its exception is thrown as it is.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> work)
        {
            return Task.Run(work).GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> work)
        {
            Task.Run(work).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits for a task already started.
        /// </summary>
        public static T RunSync<T>(Task<T> task)
        {
            return task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Lets the task run on without waiting; a failure is logged.
        /// </summary>
        public static void FireAndForget(this Task task)
        {
            task?.ContinueWith(t => Logging.LogException(t.Exception?.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
