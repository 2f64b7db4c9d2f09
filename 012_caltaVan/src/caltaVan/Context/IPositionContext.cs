using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.Context;

/// <summary>
/// A context naming what an order can be made for: a position or one of its legs (an order
/// ticket takes the closing side of it).
/// </summary>
public interface IInstrumentContext : IContext
{
}

/// <summary>
/// A context naming a whole portfolio position; the host passes it only to receivers of this
/// context type.
/// </summary>
public interface IPositionContext : IInstrumentContext
{
    IPortfolioPosition Position { get; }
}

/// <summary>
/// A context naming one leg of a portfolio position; the host passes it only to receivers of this
/// context type.
/// </summary>
public interface IPositionLegContext : IInstrumentContext
{
    IPortfolioPositionLeg Leg { get; }
}

/// <summary>The position a window (e.g. Portfolio Watch) activated.</summary>
public sealed record PositionContext(IPortfolioPosition Position) : IPositionContext;

/// <summary>The single position leg a window activated.</summary>
public sealed record PositionLegContext(IPortfolioPositionLeg Leg) : IPositionLegContext;
