namespace caltaVan.UI.MicrostructureFeed.Intention;

/// <summary>One of the top-3 signed drivers of the Intention score, surfaced in the bar's tooltip.</summary>
public readonly record struct IntentionContributor(string Label, double SignedContribution);
