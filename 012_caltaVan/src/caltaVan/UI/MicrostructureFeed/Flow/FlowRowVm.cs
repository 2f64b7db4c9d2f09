using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.MicrostructureFeed.Intention;

namespace caltaVan.UI.MicrostructureFeed.Flow;

/// <summary>
/// One row in the Flow panel's signal list: Buy / Sell / Delta / Inside / Trades / Window /
/// Score / Confidence / Slope. Mirrors <see cref="IntentionFeatureVm"/>'s shape
/// (Category + Raw + Weight + Contribution) so the panels share a single row
/// layout and binding pattern.
///
/// <para>
/// <see cref="Key"/> is an opaque routing token shared with
/// <see cref="FlowCalculator"/> — rows are refreshed through
/// <see cref="UpdateFrom"/> and matched back to their update value by this key.
/// </para>
/// </summary>
public sealed class FlowRowVm : ObservableObject
{
    /// <summary>
    /// These fields are set directly in the constructor, so no change notifications fire before the
    /// row is bound.
    /// </summary>
    private double _raw, _weight, _contribution;

    /// <summary>
    /// Key is the routing token matched against calculator output and the tooltip converter, so it
    /// must stay stable and unique per row.
    /// </summary>
    public FlowRowVm(string key, string label,
                     IntentionFeatureCategory category, string format,
                     double raw, double weight, double contribution)
    {
        Key         = key;
        Label       = label;
        Category    = category;
        Format      = format;
        _raw          = raw;
        _weight       = weight;
        _contribution = contribution;
    }

    public string                 Key        { get; }
    public string                 Label      { get; }
    public IntentionFeatureCategory Category { get; }

    /// <summary>Display format for <see cref="Raw"/>.</summary>
    public string Format { get; }

    /// <summary>
    /// The setters are private, so the values change only through UpdateFrom, keeping every write
    /// on one path.
    /// </summary>
    public double Raw
    {
        get => _raw;
        private set => SetProperty(ref _raw, value);
    }

    public double Weight
    {
        get => _weight;
        private set => SetProperty(ref _weight, value);
    }

    public double Contribution
    {
        get => _contribution;
        private set => SetProperty(ref _contribution, value);
    }

    /// <summary>
    /// Bulk update from the calculator. Same contract as
    /// <see cref="IntentionFeatureVm.UpdateFrom"/>.
    /// </summary>
    public void UpdateFrom(double raw, double weight, double contribution)
    {
        // SetProperty raises PropertyChanged only when a value actually differs, so repeating the
        // same numbers causes no UI churn.
        Raw          = raw;
        Weight       = weight;
        Contribution = contribution;
    }
}
