namespace caltaVan.UI.MicrostructureFeed.Absorption;

/// <summary>
/// Snapshot of the calculator's state for display; ActiveSide is None while idle (the evaluation
/// that ends an episode carries that episode's side) and Mid is 0 when no price sample is in the
/// window.
/// </summary>
public readonly record struct AbsorptionLive(
    double FlowScore,
    long BuyVolume,
    long SellVolume,
    double DeltaPrice,
    double DurationSec,
    double Strength,
    AbsorptionSide ActiveSide,
    double Mid,
    IReadOnlyList<AbsorptionContributor> Contributors);

public readonly record struct AbsorptionContributor(string Label, string Text);

public readonly record struct AbsorptionPoint(DateTime Time, double Value, AbsorptionSide Side);
