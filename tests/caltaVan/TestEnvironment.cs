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

// The project's own markup, read as XML from the repository (a test cannot load WPF to parse it),
// and the path a {Binding ...} attribute of it names.
internal static class SourceMarkup
{
    public static System.Xml.Linq.XDocument Read(string pathFromRoot, [System.Runtime.CompilerServices.CallerFilePath] string here = "")
        => System.Xml.Linq.XDocument.Load(Path.Combine(Path.GetDirectoryName(here)!, "..", "..", pathFromRoot));

    public static string? BindingPath(System.Xml.Linq.XElement element, string attribute)
        => element.Attribute(attribute)?.Value is { } value
            && System.Text.RegularExpressions.Regex.Match(value, @"^\{Binding\s+(?:Path=)?([\w.]+)") is { Success: true } match
            ? match.Groups[1].Value
            : null;
}
