namespace RalvoLio.DataClient.PositionService;

/// <summary>
/// Wraps the raw id so positions compare by value and are not mixed up with other strings.
/// </summary>
public readonly record struct PositionId(string Id);
