using System.Reactive.Linq;
using System.Reflection;

namespace DalmeTix.Tests.NewsFeed;

// A do-nothing implementation of a service interface a view model takes but the test does not use:
// streams never emit, everything else answers its default.
public class NullService : DispatchProxy
{
    public static T Of<T>() where T : class => Create<T, NullService>();

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        var type = method!.ReturnType;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IObservable<>))
            return typeof(Observable).GetMethod(nameof(Observable.Never), Type.EmptyTypes)!.MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, null);
        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
