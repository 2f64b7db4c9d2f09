using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.MicrostructureFeed.Intention
{
    /// <summary>
    /// Observable mirror of one <see cref="IntentionFeatureRow"/>. Created once per row key
    /// and updated in place via <see cref="UpdateFrom"/> on every snapshot. Keeping rows as
    /// stable VM instances lets the grid binding survive updates without recreating rows.
    /// </summary>
    public sealed class IntentionRowVm : ObservableObject
    {
        /// <summary>
        /// Backing fields are seeded directly in the constructor so construction raises no change
        /// notifications.
        /// </summary>
        private double _raw;
        private double _weight;
        private double _contribution;

        /// <summary>
        /// Key, Label, Category and Format are fixed here for the lifetime of the instance; later
        /// snapshots only refresh the three numeric values.
        /// </summary>
        public IntentionRowVm(IntentionFeatureRow initial)
        {
            Key = initial.Key;
            Label = initial.Label;
            Category = initial.Category;
            Format = initial.Format;
            _raw = initial.Raw;
            _weight = initial.Weight;
            _contribution = initial.Contribution;
        }

        public string Key { get; }
        public string Label { get; }
        public IntentionFeatureCategory Category { get; }
        public string Format { get; }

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
        /// The incoming row's Key is never checked, so the caller must pass the row with the same
        /// key this instance was created from. SetProperty raises PropertyChanged only for values
        /// that actually differ.
        /// </summary>
        public void UpdateFrom(IntentionFeatureRow row)
        {
            Raw = row.Raw;
            Weight = row.Weight;
            Contribution = row.Contribution;
        }

        /// <summary>
        /// Rebuilds an immutable row from the current state, so the result reflects the latest
        /// UpdateFrom rather than the initial row.
        /// </summary>
        public IntentionFeatureRow AsRow() => new(Key, Label, Category, Raw, Weight, Contribution, Format);
    }
}
