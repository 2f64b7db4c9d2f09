using System.Collections.Generic;

namespace caltaVan.UI.OptionsMontage;

/// <summary>The order's profit or loss at one price of the underlying.</summary>
public readonly record struct ProfitPoint(double Price, double ProfitLoss);

/// <summary>One curve of the profit analysis: the order's profit or loss across underlying prices at one date.</summary>
public sealed record ProfitCurve(string Name, IReadOnlyList<ProfitPoint> Points);
