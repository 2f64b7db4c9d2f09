namespace RalvoLio.Models.FeatureFlags
{
    public static class FeatureFlagOptionExtensions
    {
        /// <summary>
        /// The key a flag is stored and looked up under: its name, e.g. "UseAccountsAPI".
        /// </summary>
        public static string AsString(this FeatureFlagOption option) => option.ToString();
    }
}
