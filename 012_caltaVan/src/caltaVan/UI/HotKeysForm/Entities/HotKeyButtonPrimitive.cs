using System;

namespace caltaVan.UI.HotKeysForm.Entities
{
    /// <summary>How a hotkey's button looks on a hotkey deck: its caption, colours and font, kept as text.</summary>
    [Serializable]
    public class HotKeyButtonPrimitive
    {
        public string Caption { get; set; }

        public string BackColorString { get; set; }

        public string ForeColorString { get; set; }

        public string FontString { get; set; }
    }
}
