namespace caltaVan.SettingsUtilityTools
{
    /// <summary>
    /// The preferences of the option montage's multi-leg order entry.
    /// </summary>
    public class ComplexOptionsPreferences
    {
        /// <summary>
        /// Whether an order is confirmed before it is placed.
        /// </summary>
        public bool ConfirmOrderPlacement { get; set; }
    }
}
