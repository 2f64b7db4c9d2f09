namespace caltaVan.Context;

/// <summary>
/// A context naming a whole portfolio position; the host passes it only to receivers of this
/// context type. (Its <c>Position</c> member joins once the data client's portfolio position
/// interface builds.)
/// </summary>
public interface IPositionContext : IContext
{
}

/// <summary>
/// A context naming one leg of a portfolio position; the host passes it only to receivers of this
/// context type. (Its <c>Leg</c> member joins once the data client's position leg interface builds.)
/// </summary>
public interface IPositionLegContext : IContext
{
}
