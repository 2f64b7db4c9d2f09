/*
 * Represents one Absorption grid row. The identity fields are fixed at construction, and three
 * numeric values are refreshed in place. Key, Label, Category and Format never change after
 * creation. Raw, Weight and Contribution change only through UpdateFrom, which raises change
 * notification for each one.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.MicrostructureFeed.Intention;

namespace caltaVan.UI.MicrostructureFeed.Absorption
{
    /// <summary>
    /// Single row of the Absorption summary grid. <see cref="Raw"/>, <see cref="Weight"/> and
    /// <see cref="Contribution"/> are refreshed through <see cref="UpdateFrom"/>.
    /// </summary>
    public sealed class AbsorptionRowVm : ObservableObject
    {
        private double _raw;
        private double _weight;
        private double _contribution;

        public AbsorptionRowVm(string key, string label, IntentionFeatureCategory category,
                               string format, double raw, double weight, double contribution)
        {
            Key          = key;
            Label        = label;
            Category     = category;
            Format       = format;
            _raw         = raw;
            _weight      = weight;
            _contribution = contribution;
        }

        public string Key { get; }
        public string Label { get; }
        public IntentionFeatureCategory Category { get; }
        public string Format { get; }

        public double Raw
        {
            get => _raw;
            // The private setter keeps outside code from writing to the value directly.
            // SetProperty raises a notification only when the value actually changes.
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
        /// The three values are set one after another, so a listener may briefly see the new Raw
        /// alongside the old Weight and Contribution. Values that did not change raise no
        /// notification.
        /// </summary>
        public void UpdateFrom(double raw, double weight, double contribution)
        {
            Raw          = raw;
            Weight       = weight;
            Contribution = contribution;
        }
    }
}
