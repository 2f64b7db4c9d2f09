namespace caltaVan.SettingsUtilityTools
{
    /// <summary>
    /// The display preferences of the crypto order window.
    /// </summary>
    public class CryptoOrderPreferences
    {
        /// <summary>
        /// Whether the quantity is taken from the position when the symbol changes.
        /// </summary>
        public bool AutoLoadPositionQty { get; set; }

        /// <summary>
        /// Whether orders are sent without asking for confirmation.
        /// </summary>
        public bool DisableOrderConfirmation { get; set; }
    }
}
