namespace caltaVan.Context;

/// <summary>
/// Default in-memory message bus for executable context links.
/// </summary>
public sealed class ContextMessageBus : IContextMessageBus
{
    /// <summary>
    /// Group names are compared ignoring case, so groups whose names differ only in case share one
    /// list.
    /// </summary>
    private readonly Dictionary<string, List<ILinkReceiver>> _subscribers = new(StringComparer.OrdinalIgnoreCase);
    private readonly object _gate = new();

    /// <summary>
    /// Gets the singleton context groups exposed by this bus.
    /// </summary>
    public IReadOnlyCollection<ContextGroup> Groups => ContextGroups.All;

    /// <summary>
    /// Publishes a context to subscribers in the specified group.
    /// </summary>
    public Task PublishToGroup(ContextGroup group, IContext context)
    {
        if (context == null || !ContextGroups.IsLinked(group)) {
            return Task.CompletedTask;
        }

        List<ILinkReceiver> receivers;
        lock (_gate) {
            if (!_subscribers.TryGetValue(group.GroupName, out var subscribers) || subscribers.Count == 0) {
                return Task.CompletedTask;
            }

            // The list is copied while the lock is held, so receivers can subscribe or dispose
            // during dispatch without changing the list being walked.
            receivers = subscribers.ToList();
        }

        return DispatchAsync(receivers, context);
    }

    /// <summary>
    /// Subscribes a receiver to a specific context group.
    /// </summary>
    public IDisposable SubscribeToGroup(ContextGroup group, ILinkReceiver receiver)
    {
        if (receiver == null || !ContextGroups.IsLinked(group)) {
            return EmptyDisposable.Instance;
        }

        lock (_gate) {
            if (!_subscribers.TryGetValue(group.GroupName, out var subscribers)) {
                subscribers = new List<ILinkReceiver>();
                _subscribers[group.GroupName] = subscribers;
            }

            // Subscribing the same receiver twice adds it once, so one dispose removes it from the
            // group.
            if (!subscribers.Contains(receiver)) {
                subscribers.Add(receiver);
            }
        }

        return new Subscription(this, group.GroupName, receiver);
    }

    /// <summary>
    /// Sends a polymorphic context to receivers preserving its concrete compile-time type.
    /// </summary>
    private static async Task DispatchAsync(List<ILinkReceiver> receivers, IContext context)
    {
        // Matching on ISymbolContext makes the generic call use that type for T, so a receiver's
        // ReceiveContext overload sees it as a symbol context, not a plain IContext.
        if (context is ISymbolContext symbolContext) {
            await DispatchTypedAsync(receivers, symbolContext).ConfigureAwait(true);
            return;
        }

        await DispatchTypedAsync(receivers, context).ConfigureAwait(true);
    }

    /// <summary>
    /// Dispatches a statically typed context to each receiver in turn.
    /// </summary>
    private static async Task DispatchTypedAsync<T>(List<ILinkReceiver> receivers, T context) where T : IContext
    {
        foreach (var receiver in receivers) {
            // Receivers are awaited one after another, so a slow receiver delays the rest, and if
            // one throws, the ones after it never receive this context.
            await receiver.ReceiveContext(context).ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Removes a receiver from a group subscription list.
    /// </summary>
    private void Unsubscribe(string groupName, ILinkReceiver receiver)
    {
        lock (_gate) {
            if (!_subscribers.TryGetValue(groupName, out var subscribers)) {
                return;
            }

            // Disposing twice, or disposing after the group is emptied, does nothing.
            _ = subscribers.Remove(receiver);
            if (subscribers.Count == 0) {
                // Empty groups are removed so the dictionary keeps no lists with nothing in them.
                _ = _subscribers.Remove(groupName);
            }
        }
    }

    private sealed class Subscription : IDisposable
    {
        private ContextMessageBus? _bus;
        private readonly string _groupName;
        private readonly ILinkReceiver _receiver;

        public Subscription(ContextMessageBus bus, string groupName, ILinkReceiver receiver)
        {
            _bus = bus;
            _groupName = groupName;
            _receiver = receiver;
        }

        public void Dispose()
        {
            var bus = _bus;
            // The bus is cleared before unsubscribing, so a second Dispose call does nothing.
            _bus = null;
            bus?.Unsubscribe(_groupName, _receiver);
        }
    }

    private sealed class EmptyDisposable : IDisposable
    {
        public static readonly EmptyDisposable Instance = new();

        public void Dispose()
        {
        }
    }
}
