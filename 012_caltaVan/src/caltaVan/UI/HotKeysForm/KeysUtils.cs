using System.Windows.Forms;

namespace caltaVan.UI.HotKeysForm
{
    /// <summary>
    /// Which keys a hot key may use, and the text a key shows in a hot key sequence. The text reads
    /// back through KeysSequenceProcessor.IsValid ("5" is D5, "Num 5" is NumPad5, "ESC" is Escape).
    /// </summary>
    public static class KeysUtils
    {
        /// <summary>
        /// Keys Windows keeps for itself (Windows and menu keys, print screen, the lock keys): no
        /// hot key may use them.
        /// </summary>
        public static bool IsSpecialKey(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.LWin:
                case Keys.RWin:
                case Keys.Apps:
                case Keys.Sleep:
                case Keys.PrintScreen:
                case Keys.CapsLock:
                case Keys.NumLock:
                case Keys.Scroll:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Keys that may start a hot key with no modifier: the function keys and the number pad,
        /// which typing in a field never needs.
        /// </summary>
        public static bool IsValidHotkeyStandalone(Keys keyCode, KeyEventArgs keyEvent)
        {
            if (keyCode >= Keys.F1 && keyCode <= Keys.F24) return true;
            if (keyCode >= Keys.NumPad0 && keyCode <= Keys.NumPad9) return true;
            return keyCode is Keys.Multiply or Keys.Add or Keys.Subtract or Keys.Decimal or Keys.Divide;
        }

        /// <summary>
        /// The key's name in a hot key sequence; short names ("5", "Num 5", "ESC") when shortNames
        /// is set, else the enum name.
        /// </summary>
        public static string ToDisplayString(this Keys keyCode, bool shortNames)
        {
            if (!shortNames) return keyCode.ToString();
            if (keyCode >= Keys.D0 && keyCode <= Keys.D9) return ((char)('0' + (keyCode - Keys.D0))).ToString();
            if (keyCode >= Keys.NumPad0 && keyCode <= Keys.NumPad9) return "Num " + (char)('0' + (keyCode - Keys.NumPad0));
            return keyCode switch
            {
                Keys.Escape => "ESC",
                Keys.PageDown => "PageDown",
                Keys.PageUp => "PageUp",
                _ => keyCode.ToString(),
            };
        }
    }
}
