using caltaVan.UI.Enums;

namespace caltaVan.Context;

/// <summary>What linked windows pass to each other: a symbol, a position, a leg.</summary>
public interface IContext
{
}

/// <summary>A context naming a ticker symbol.</summary>
public interface ISymbolContext : IContext
{
    string Symbol { get; }

    /// <summary>The root of the option chain the symbol belongs to, when the context knows it.</summary>
    string RootSymbol => null;
}

/// <summary>A symbol context that also carries an observed price and the link group it came from.</summary>
public interface ISymbolPriceContext : ISymbolContext
{
    string LinkedGroupName { get; }

    double Price { get; }
}

/// <summary>
/// A symbol change: the symbol, which charts it asks linked windows to open, and whether the
/// receivers may show notices about it.
/// </summary>
public sealed record SymbolContext : ISymbolContext
{
    public SymbolContext(string symbol, GroupSymbolChangeStatus status, bool allowNotices)
    {
        Symbol = symbol;
        Status = status;
        AllowNotices = allowNotices;
    }

    public string Symbol { get; }

    public GroupSymbolChangeStatus Status { get; }

    public bool AllowNotices { get; }
}

/// <summary>Something subscribed to a link group; it gets every context published to the group.</summary>
public interface ILinkReceiver
{
    Task ReceiveContext<T>(T context) where T : IContext;
}

/// <summary>A window model that applies contexts of type <typeparamref name="T"/>.</summary>
public interface IContextReceiver<in T> where T : IContext
{
    Task ApplyContext(T context);
}

/// <summary>Carries contexts between the windows linked to the same group.</summary>
public interface IContextMessageBus
{
    IReadOnlyCollection<ContextGroup> Groups { get; }

    Task PublishToGroup(ContextGroup group, IContext context);

    IDisposable SubscribeToGroup(ContextGroup group, ILinkReceiver receiver);
}
