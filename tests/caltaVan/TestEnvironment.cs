using System.Reactive.Concurrency;
using caltaVan.Core;
using RalvoLio.DataClient.Infrastructure;

namespace DalmeTix.Tests.caltaVan;

// A user files folder of its own under the temp folder, as the program's EnvironmentProvider gives one.
internal sealed class TempUserFiles : IEnvironmentProvider
{
    public DirectoryInfo AppUserFilesLocation { get; } = Directory.CreateTempSubdirectory("dalmetix-user-files");
}

// The UI thread's scheduler, running work at once on the calling thread.
internal sealed class ImmediateUi : IUIThreadScheduler
{
    public DateTimeOffset Now => Scheduler.Immediate.Now;
    public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Scheduler.Immediate.Schedule(state, action);
    public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action) => Scheduler.Immediate.Schedule(state, dueTime, action);
    public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Scheduler.Immediate.Schedule(state, dueTime, action);
}
