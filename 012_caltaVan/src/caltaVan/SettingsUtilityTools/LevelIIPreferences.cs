using System;

namespace caltaVan.SettingsUtilityTools
{
    /// <summary>
    /// The Level II display preferences, kept in the window settings under
    /// "LevelIIDisplayPreferences" and handed to the preference controls.
    /// </summary>
    [Serializable]
    public class LevelIIPreferences
    {
        public bool HideLocatedShares { get; set; }
    }
}
