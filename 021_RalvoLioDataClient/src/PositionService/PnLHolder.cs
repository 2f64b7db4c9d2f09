namespace RalvoLio.DataClient.PositionService;

/// <summary>
/// The profit and loss kept for one position, under the position's id.
/// </summary>
public sealed record PnLHolder(PositionId Id);
